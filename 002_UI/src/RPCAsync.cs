/// <summary>
/// Holds the arguments of a Photon RPC so it can be sent later: NetPlayer builds one, NetManager
/// queues it, and Invoke sends it to one player when TargetPlayer is set, otherwise to the
/// PhotonTargets group.
/// </summary>
public class RPCAsync
{
	public PhotonView View { get; private set; }
	public string MethodName { get; private set; }
	public PhotonTargets Target { get; private set; }
	public PhotonPlayer TargetPlayer { get; private set; }
	public object[] Parameters { get; private set; }

	public RPCAsync(PhotonView view, string methodName, PhotonTargets target, params object[] parameters)
	{
		View = view;
		MethodName = methodName;
		Target = target;
		Parameters = parameters;
	}

	public RPCAsync(PhotonView view, string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		View = view;
		MethodName = methodName;
		TargetPlayer = targetPlayer;
		Parameters = parameters;
	}

	public void Invoke()
	{
		// A null TargetPlayer marks an object built with the PhotonTargets constructor.
		if (TargetPlayer != null)
		{
			View.RPC(MethodName, TargetPlayer, Parameters);
		}
		else
		{
			View.RPC(MethodName, Target, Parameters);
		}
	}
}
