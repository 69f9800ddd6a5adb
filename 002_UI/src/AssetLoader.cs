/*
 * Loads the prefab at Path through AssetManager, from Start when LoadOnStart is set, and
 * instantiates it as a child of this object at its position and rotation. Task holds the pending
 * load.
 */
using Assets;
using Foundation;
using UnityEngine;

public class AssetLoader : MonoBehaviour
{
    public string Path;
    public bool LoadOnStart = true;
    public Task Task;

    void Start()
    {
        if (LoadOnStart)
        {
            Load();
        }
    }

    public void Load()
    {
        Task = AssetManager.Load(Path).ContinueWith(task => {
            var go = Instantiate(task.Result) as GameObject;
            if (go != null)
            {
                go.transform.parent = transform;
                go.transform.position = transform.position;
                go.transform.rotation = transform.rotation;
            }
        });
    }
}
