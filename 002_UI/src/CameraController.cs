using UnityEngine;

#if !TEST
public class CameraController : Singleton<CameraController>
{
    public enum Mode { Follow, Combat };

    public Transform CombatFocusPoint;
    public Vector3 CombatMinOffset;
    public Vector3 CombatMaxOffset;
    public float CombatMinDistance = 1.6f;
    public float CombatMaxDistance = 4f;
    public float CombatSmoothTime = 0.3f;
    public float CombatRetreatSmoothTime = 0.1f;

    public Vector3 EnterCombatFocusOffset;

    public Vector3 CombatMidPointOffset;

    public float CombatRetreatPadding = 0.5f;

    public float MaxSpeed = 10f;
    public Vector3 FollowOffset;
    public Vector3 FollowLookat;
    public float FollowSmoothTime = 0.05f;

    // internal
    private Mode mode = Mode.Combat;
    
    private CameraShake shake;

    private Vector3 velocity = Vector3.zero;
    private Vector3 lookatVelocity = Vector3.zero;

    private Vector3 lookatPosition = Vector3.zero;


    void Awake()
    {
        Initialize();
    }

    void LateUpdate()
    {
        if (!Singleton<Dungeons.DungeonManager>.Instance.Loaded)
            return;

		var player = Dungeons.DungeonManager.Instance.LeftPlayer;

        switch (mode)
        {
            case Mode.Combat:
                UpdateCombatMode(player);
                break;

            case Mode.Follow:
                UpdateFollowMode(player);
                break;
        }

    }

    public void Shake(float intensity, float decay)
    {
        shake.Shake(intensity, decay);
    }

    public void BigShake()
    {
        shake.BigShake();
    }

    public void SmallShake()
    {
        shake.SmallShake();
    }

    public void CombatMode()
    {
        mode = Mode.Combat;
    }

    public void FollowMode()
    {
        mode = Mode.Follow;
    }

    void Initialize()
    {
        shake = GetComponent<CameraShake>();
    }

    bool IsRetreat(Dungeons.DungeonPlayer player)
    {
        return player.ActiveCharacter.Simulator.IsRetreating;
    }

    void UpdateCombatMode(Dungeons.DungeonPlayer player)
    { 
		var c1 = player.ActiveCharacter;
        if (!c1)
            return;

        if (player.Opponent == null)
            return;

		var c2 = player.Opponent.ActiveCharacter;
        if (!c2)
            return;

		if(c1.Simulator.IsTagging)
			return;

        Vector3 p1 = c1.transform.position;
        Vector3 p2 = c2.transform.position;

        float distance = Vector3.Distance(p1, p2);
        bool isRetreat = false;

        float dist = distance;
        if (IsRetreat(player))
        {
            dist += CombatRetreatPadding;
            isRetreat = true;
        }

        if (IsRetreat(player.Opponent))
        {
            dist += CombatRetreatPadding;
            isRetreat = true;
        }

        float clamped = Mathf.Clamp(dist, CombatMinDistance, CombatMaxDistance);

        float t = (clamped - CombatMinDistance) / (CombatMaxDistance - CombatMinDistance);

        if(distance > CombatMaxDistance)
        {
            CombatFocusPoint.transform.position = c1.transform.TransformPoint(EnterCombatFocusOffset);
        }
        else
        {
            CombatFocusPoint.transform.position = (p1 + p2) / 2f;
            CombatFocusPoint.transform.position = CombatFocusPoint.transform.TransformPoint(CombatMidPointOffset);
        }
        
        CombatFocusPoint.transform.rotation = c1.transform.rotation;
        
        var offset = Vector3.Lerp(CombatMinOffset, CombatMaxOffset, t);
        var pos = CombatFocusPoint.transform.TransformPoint(offset);
        var lookat = CombatFocusPoint.transform.position;
        
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, GetCombatSmoothTime(isRetreat), MaxSpeed);
        if (lookatPosition == Vector3.zero)
            lookatPosition = lookat;
        else
            lookatPosition = Vector3.SmoothDamp(lookatPosition, lookat, ref lookatVelocity, GetCombatSmoothTime(isRetreat));
        transform.LookAt(lookatPosition);
    }

    float GetCombatSmoothTime(bool isRetreat)
    {
        if (isRetreat)
            return CombatRetreatSmoothTime;
        else
            return CombatSmoothTime;
    }

    void UpdateFollowMode(Dungeons.DungeonPlayer player)
    {
		var character = player.ActiveCharacter;
		if(!character)
            return;

        var pos = character.transform.TransformPoint(FollowOffset);
		var lookat = character.transform.TransformPoint(FollowLookat);
        
        transform.position = Vector3.SmoothDamp(transform.position, pos, ref velocity, FollowSmoothTime, MaxSpeed);
        lookatPosition = Vector3.SmoothDamp(lookatPosition, lookat, ref lookatVelocity, FollowSmoothTime);
        transform.LookAt(lookatPosition);
    }
}
#endif
