// Stands in for iTween (the free tweening script, global class iTween): each call adds an iTween
// component to the GameObject that moves, rotates, scales, punches, shakes, fades an AudioSource or
// produces a value over "time" seconds after "delay", with the keys the game passes: "easetype"
// (linear, the quad eases; easeOutExpo is the default), "looptype" (none, loop, pingPong),
// "islocal", "ignoretimescale", "lateupdate", "name", "path"/"movetopath", "looktarget", and the
// callbacks "onstart", "onupdate", "oncomplete" (each with "...target" and "...params"), sent by
// method name to the target GameObject's behaviours like Unity's SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeOutExpo,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	static readonly System.Random s_Random = new System.Random();

	Dictionary<string, object> _args;
	string _type;
	string _method;
	string _name;
	float _time;
	float _delay;
	EaseType _ease;
	LoopType _loop;
	bool _local;
	bool _realTime;
	bool _lateUpdate;

	bool _started;
	bool _stopped;
	bool _reverse;
	float _elapsed;
	float _lastRealTime;
	float _applied;

	Vector3 _from;
	Vector3 _to;
	Vector3[] _path;
	object _valueFrom;
	object _valueTo;
	AudioSource _audio;

	/// <summary>Key/value pairs into a Hashtable; keys are matched without case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments (keys and values must pair).");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Warms iTween up for the object; nothing to prepare here.</summary>
	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }

	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }

	/// <summary>Puts the object at "position" now and moves it back to where it was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }

	/// <summary>"amount" is in whole turns: each axis turns by amount * 360 degrees.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", "by"); }

	/// <summary>"amount" is in degrees.</summary>
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }

	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, "rotate", "from"); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	/// <summary>Multiplies the scale by "amount".</summary>
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }

	public static void ScaleAdd(GameObject target, Hashtable args) { Launch(target, args, "scale", "add"); }

	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }

	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }

	/// <summary>Kicks the scale by "amount" and lets it swing back to where it was.</summary>
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }

	/// <summary>Shakes the position by up to "amount", less and less, and puts it back at the end.</summary>
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }

	/// <summary>Runs a float, Vector2 or Vector3 from "from" to "to", sending it to "onupdate" each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

	/// <summary>Fades the "volume" of the object's AudioSource (or "audiosource").</summary>
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, "audio", "to"); }

	/// <summary>Stops every tween on the object, where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Dispose();
	}

	/// <summary>Stops the tweens on the object whose type and method start with type ("Move" stops MoveTo, MoveBy...).</summary>
	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if ((tween._type + tween._method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) tween.Dispose();
	}

	/// <summary>Stops every tween in the scene launched with that "name".</summary>
	public static void StopByName(string name)
	{
		foreach (UnityEngine.Object found in FindObjectsOfType(typeof(iTween)))
		{
			iTween tween = (iTween)found;
			if (tween._name == name) tween.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable table, string type, string method)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in table) args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

		// The From forms put the object at the given value now; the tween goes back to where it was.
		if (method == "from")
		{
			Transform t = target.transform;
			bool local = GetBool(args, "islocal");
			if (type == "move" && args.ContainsKey("position"))
			{
				Vector3 was = local ? t.localPosition : t.position;
				if (local) t.localPosition = (Vector3)args["position"]; else t.position = (Vector3)args["position"];
				args["position"] = was;
			}
			else if (type == "rotate" && args.ContainsKey("rotation"))
			{
				Vector3 was = local ? t.localRotation.eulerAngles : t.eulerAngles;
				if (local) t.localRotation = Quaternion.Euler((Vector3)args["rotation"]); else t.eulerAngles = (Vector3)args["rotation"];
				args["rotation"] = was;
			}
			else if (type == "scale" && args.ContainsKey("scale"))
			{
				Vector3 was = t.localScale;
				t.localScale = (Vector3)args["scale"];
				args["scale"] = was;
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween._args = args;
		tween._type = type;
		tween._method = method;
		tween._name = args.ContainsKey("name") ? (string)args["name"] : null;
		tween._time = GetFloat(args, "time", 1f);
		tween._delay = GetFloat(args, "delay", 0f);
		tween._ease = GetEase(args);
		tween._loop = args.ContainsKey("looptype") ? ParseEnum<LoopType>(args["looptype"], LoopType.none) : LoopType.none;
		tween._local = GetBool(args, "islocal");
		tween._realTime = GetBool(args, "ignoretimescale");
		tween._lateUpdate = GetBool(args, "lateupdate");
		tween._lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (!_lateUpdate) Step();
	}

	void LateUpdate()
	{
		if (_lateUpdate) Step();
	}

	void Step()
	{
		if (_stopped) return;
		float now = Time.realtimeSinceStartup;
		float dt = _realTime ? now - _lastRealTime : Time.deltaTime;
		_lastRealTime = now;

		if (!_started)
		{
			_delay -= dt;
			if (_delay > 0f) return;
			Begin();
			if (_stopped) return;
			dt = 0f;
		}

		_elapsed += dt;
		float percent = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
		Apply(_reverse ? 1f - percent : percent);
		if (_stopped) return;
		if (percent < 1f) return;

		if (_loop == LoopType.none)
		{
			Dispose();
		}
		else
		{
			// A loop starts over (By and Add go on by the amount again); a ping-pong turns back.
			_elapsed = 0f;
			if (_loop == LoopType.pingPong) _reverse = !_reverse;
			else _applied = 0f;
		}
		CallBack("oncomplete", null);
	}

	/// <summary>Takes the start values when the delay is over, and stops older tweens of the same kind.</summary>
	void Begin()
	{
		_started = true;
		if (_type != "value")
		{
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other._started && !other._stopped && other._type == _type && other._method == _method) other.Dispose();
		}

		Transform t = transform;
		switch (_type)
		{
			case "move":
				_from = _local ? t.localPosition : t.position;
				if (_args.ContainsKey("path"))
				{
					Vector3[] points = (Vector3[])_args["path"];
					bool fromHere = !_args.ContainsKey("movetopath") || GetBool(_args, "movetopath");
					List<Vector3> path = new List<Vector3>();
					if (fromHere) path.Add(_from);
					path.AddRange(points);
					_path = path.ToArray();
				}
				else if (_method == "to" || _method == "from")
				{
					_to = GetVector(_args, "position", _from);
				}
				else
				{
					_to = GetVector(_args, "amount", Vector3.zero);
				}
				break;
			case "rotate":
				_from = _local ? t.localRotation.eulerAngles : t.eulerAngles;
				if (_method == "to" || _method == "from")
				{
					_to = GetVector(_args, "rotation", _from);
					_to = new Vector3(Closest(_from.x, _to.x), Closest(_from.y, _to.y), Closest(_from.z, _to.z));
				}
				else
				{
					_to = GetVector(_args, "amount", Vector3.zero) * (_method == "by" ? 360f : 1f);
				}
				break;
			case "scale":
				_from = t.localScale;
				if (_method == "to" || _method == "from") _to = GetVector(_args, "scale", _from);
				else if (_method == "by")
				{
					Vector3 amount = GetVector(_args, "amount", Vector3.one);
					_to = new Vector3(_from.x * amount.x, _from.y * amount.y, _from.z * amount.z);
				}
				else _to = GetVector(_args, "amount", Vector3.zero);
				break;
			case "punch":
				_from = t.localScale;
				_to = GetVector(_args, "amount", Vector3.zero);
				break;
			case "shake":
				_from = _local ? t.localPosition : t.position;
				_to = GetVector(_args, "amount", Vector3.zero);
				break;
			case "value":
				_valueFrom = _args.ContainsKey("from") ? _args["from"] : 0f;
				_valueTo = _args.ContainsKey("to") ? _args["to"] : _valueFrom;
				break;
			case "audio":
				_audio = _args.ContainsKey("audiosource") ? (AudioSource)_args["audiosource"] : GetComponent<AudioSource>();
				if (_audio == null)
				{
					Debug.LogError("iTween.AudioTo: no AudioSource on " + name + ".");
					Dispose();
					return;
				}
				_from = new Vector3(_audio.volume, 0f, 0f);
				_to = new Vector3(GetFloat(_args, "volume", _audio.volume), 0f, 0f);
				break;
		}
		CallBack("onstart", null);
	}

	/// <summary>Sets the object to the tween's state at percent (0..1) of its time.</summary>
	void Apply(float percent)
	{
		Transform t = transform;
		float eased = Ease(_ease, percent);
		switch (_type)
		{
			case "move":
				if (_path != null) SetPosition(t, PathPoint(_path, eased));
				else if (_method == "to" || _method == "from") SetPosition(t, Vector3.Lerp(_from, _to, eased));
				else
				{
					// By and Add move on from wherever the object is now, so other movers can act too.
					Vector3 step = _to * (eased - _applied);
					if (_method == "by") step = (_local ? t.localRotation : t.rotation) * step;
					SetPosition(t, (_local ? t.localPosition : t.position) + step);
				}
				LookAtTarget(t);
				break;
			case "rotate":
				if (_method == "to" || _method == "from") SetRotation(t, Quaternion.Euler(Vector3.Lerp(_from, _to, eased)));
				else t.localRotation = t.localRotation * Quaternion.Euler(_to * (eased - _applied));
				break;
			case "scale":
				if (_method == "add") t.localScale = t.localScale + _to * (eased - _applied);
				else t.localScale = Vector3.Lerp(_from, _to, eased);
				break;
			case "punch":
				t.localScale = percent >= 1f ? _from : _from + _to * Punch(percent);
				break;
			case "shake":
				if (percent >= 1f) SetPosition(t, _from);
				else
				{
					float left = 1f - percent;
					SetPosition(t, _from + new Vector3(Shake(_to.x), Shake(_to.y), Shake(_to.z)) * left);
				}
				break;
			case "value":
				CallBack("onupdate", Value(eased));
				return;
			case "audio":
				_audio.volume = Mathf.Lerp(_from.x, _to.x, eased);
				break;
		}
		_applied = eased;
		if (_args.ContainsKey("onupdate")) CallBack("onupdate", null);
	}

	void Dispose()
	{
		if (_stopped) return;
		_stopped = true;
		Destroy(this);
	}

	void SetPosition(Transform t, Vector3 position)
	{
		if (_local) t.localPosition = position; else t.position = position;
	}

	void SetRotation(Transform t, Quaternion rotation)
	{
		if (_local) t.localRotation = rotation; else t.rotation = rotation;
	}

	void LookAtTarget(Transform t)
	{
		object target;
		if (!_args.TryGetValue("looktarget", out target) || target == null) return;
		if (target is Transform) t.LookAt(((Transform)target).position);
		else if (target is Vector3) t.LookAt((Vector3)target);
	}

	object Value(float eased)
	{
		if (_valueFrom is Vector3)
			return Vector3.Lerp((Vector3)_valueFrom, (Vector3)_valueTo, eased);
		if (_valueFrom is Vector2)
		{
			Vector2 a = (Vector2)_valueFrom;
			Vector2 b = (Vector2)_valueTo;
			return new Vector2(a.x + (b.x - a.x) * eased, a.y + (b.y - a.y) * eased);
		}
		float from = Convert.ToSingle(_valueFrom);
		return from + (Convert.ToSingle(_valueTo) - from) * eased;
	}

	/// <summary>Sends the named callback like SendMessage: to "(name)target" or this object, with "(name)params" or the value.</summary>
	void CallBack(string callback, object value)
	{
		object method;
		if (!_args.TryGetValue(callback, out method) || !(method is string)) return;
		object target;
		GameObject go = _args.TryGetValue(callback + "target", out target) && target is GameObject ? (GameObject)target : gameObject;
		object parameter;
		if (!_args.TryGetValue(callback + "params", out parameter)) parameter = value;
		SendMessageTo(go, (string)method, parameter);
	}

	static void SendMessageTo(GameObject go, string methodName, object parameter)
	{
		if (go == null) return;
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = FindMethod(behaviour.GetType(), methodName, parameter);
			if (method == null) continue;
			try
			{
				method.Invoke(behaviour, method.GetParameters().Length == 1 ? new object[] { parameter } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}

	static MethodInfo FindMethod(Type type, string name, object parameter)
	{
		MethodInfo noArgs = null;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && parameter != null && ps[0].ParameterType.IsInstanceOfType(parameter)) return m;
				if (ps.Length == 0 && noArgs == null) noArgs = m;
			}
		}
		return noArgs;
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default: return t;
		}
	}

	/// <summary>A swing that starts at 0, overshoots and dies away: 0 at both ends.</summary>
	static float Punch(float t)
	{
		if (t <= 0f || t >= 1f) return 0f;
		const float period = 0.3f;
		return Mathf.Pow(2f, -10f * t) * (float)Math.Sin(t * 2.0 * Math.PI / period);
	}

	static float Shake(float amount)
	{
		lock (s_Random) return amount * (float)(s_Random.NextDouble() * 2.0 - 1.0);
	}

	/// <summary>The point at fraction t of the way along the path's straight legs, by length.</summary>
	static Vector3 PathPoint(Vector3[] path, float t)
	{
		if (path.Length == 1) return path[0];
		float total = 0f;
		for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
		float left = total * Mathf.Clamp01(t);
		for (int i = 1; i < path.Length; i++)
		{
			float leg = Vector3.Distance(path[i - 1], path[i]);
			if (left <= leg && leg > 0f) return Vector3.Lerp(path[i - 1], path[i], left / leg);
			left -= leg;
		}
		return path[path.Length - 1];
	}

	/// <summary>The angle equal to to (mod 360) that is nearest from.</summary>
	static float Closest(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return from + d;
	}

	static EaseType GetEase(Dictionary<string, object> args)
	{
		object ease;
		if (!args.TryGetValue("easetype", out ease)) return EaseType.easeOutExpo;
		return ParseEnum<EaseType>(ease, EaseType.linear);
	}

	static T ParseEnum<T>(object value, T fallback) where T : struct
	{
		if (value is T) return (T)value;
		T parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed)) return parsed;
		return fallback;
	}

	static float GetFloat(Dictionary<string, object> args, string key, float fallback)
	{
		object value;
		return args.TryGetValue(key, out value) && value != null ? Convert.ToSingle(value) : fallback;
	}

	static bool GetBool(Dictionary<string, object> args, string key)
	{
		object value;
		return args.TryGetValue(key, out value) && value is bool && (bool)value;
	}

	static Vector3 GetVector(Dictionary<string, object> args, string key, Vector3 fallback)
	{
		object value;
		if (!args.TryGetValue(key, out value) || value == null) return fallback;
		if (value is Vector3) return (Vector3)value;
		if (value is Vector2) return (Vector2)value;
		return fallback;
	}
}
