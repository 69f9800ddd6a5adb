/*
 * Places a pooled copy of Template at the center of each sphere collider on the bound character
 * while the behavior is active. Each copy is parented to its collider's object, sized from the
 * radius and moved to the avatar's layer. It can optionally grow from zero over ScaleDuration. On
 * completion the copies shrink over the same duration, then CleanUp unparents them and returns
 * them to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttachToColliderBehavior : Behavior
{
    public GameObject Template;
    public Vector3 ScaleMultiplier = Vector3.one;
    public float ScaleDuration = 0;
    public RandomSound StartSound;
    public RandomSound EndSound;
    private List<GameObject> instances = new List<GameObject>();

    public override void Begin()
    {
        base.Begin();

        AddInstances();
    }

    protected override void Complete()
    {
        base.Complete();

        RemoveInstances();
    }

    private void AddInstances()
    {
        foreach (Collider collider in self.Colliders)
        {
            SphereCollider sphere = collider as SphereCollider;
            if (sphere == null)
            {
                // Only sphere colliders supply the center and radius used for placement and size,
                // so other collider types are skipped.
                continue;
            }

            GameObject instance = Singleton<ObjectPool>.Instance.GetObject(Template);
            instance.transform.parent = sphere.gameObject.transform;
            instance.transform.localPosition = sphere.center;
            // For example, a radius of 0.5 with the default multiplier of one gives a local scale
            // of 0.5 on each axis.
            instance.transform.localScale = ScaleMultiplier * sphere.radius;
            instance.transform.localRotation = Quaternion.identity;
            instance.SetLayerRecursively(self.Avatar.gameObject.layer);

            if (ScaleDuration > 0)
            {
                iTween.Init(instance);
                iTween.ScaleFrom(instance, Vector3.zero, ScaleDuration);
            }

            instances.Add(instance);
        }

        StartSound.Play();
    }

    private void RemoveInstances()
    {
        // Scale out and return
        if (ScaleDuration > 0)
        {
            foreach (GameObject instance in instances)
            {
                iTween.ScaleTo(instance, Vector3.zero, ScaleDuration);
            }

            // CleanUp is deferred until the shrink finishes. Invoke looks the method up by name,
            // so renaming it breaks this call.
            Invoke("CleanUp", ScaleDuration);
        }
        else
        {
            CleanUp();
        }

        EndSound.Play();
    }

    private void CleanUp()
    {
        foreach (GameObject instance in instances)
        {
            instance.transform.parent = null;
            Singleton<ObjectPool>.Instance.ReturnObject(instance);
        }

        instances.Clear();
    }
}
