/*
 * Carries this object's lightmaps and per-renderer lightmap data so they can be merged into the
 * lightmaps the current scene has. UpdateLightmapSettings records the global lightmap textures,
 * plus each lightmapped child renderer's index, tiling offset and uv1. At play time, Awake appends
 * the stored textures to LightmapSettings, reusing identical entries, and points each renderer at
 * the new index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lightmapped : MonoBehaviour
{
    [System.Serializable]
    public class Lightmap
    {
        public Texture2D Near;
        public Texture2D Far;
        /// <summary>
        /// Index is this entry's position in Lightmaps and Remapped is its position in the merged
        /// global array; RemapLightmaps sets both.
        /// </summary>
        public int Index { get; private set; }
        public int Remapped { get; private set; }
        public void SetIndices(int old, int remapped) { Index = old; Remapped = remapped; }
    }

    [System.Serializable]
    public class LightmapRendererState
    {
        public Renderer Renderer;
        public MeshFilter Filter;
        public int Index;
        public Vector4 Offset;
        public Vector2[] UV1;

        public LightmapRendererState(Renderer r)
        {
            Renderer = r;
            Filter = r.GetComponent<MeshFilter>();
            Index = r.lightmapIndex;
            Offset = r.lightmapTilingOffset;

            // uv1 is read from the shared mesh so it can be written back on remap.
            UV1 = Filter.sharedMesh.uv1;
        }
    }

    public List<Lightmap> Lightmaps;
    public List<LightmapRendererState> State;

    public void Awake()
    {
        if (Application.isPlaying)
        {
            RemapLightmaps();
        }
    }

    public void UpdateLightmapSettings()
    {
        Lightmaps = new List<Lightmap>();

        foreach (var data in LightmapSettings.lightmaps)
        {
            var lightmap = new Lightmap();
            lightmap.Near = data.lightmapNear;
            lightmap.Far = data.lightmapFar;
            Lightmaps.Add(lightmap);
        }

        State = new List<LightmapRendererState>();
        var renderers = GetComponentsInChildren<Renderer>();

        foreach (var r in renderers)
        {
            // Renderers with a negative lightmapIndex have no lightmap and are not recorded.
            if (r.lightmapIndex >= 0)
            {
                State.Add(new LightmapRendererState(r));
            }
        }
    }

    private void RemapLightmaps()
    {
        var lightmaps = new List<LightmapData>(LightmapSettings.lightmaps);
        for (var i = 0; i < Lightmaps.Count; i++)
        {
            var lightmap = Lightmaps[i];
            // Textures already present globally are reused instead of being added twice.
            var index = GetExistingIndex(lightmap);

            if (index < 0)
            {
                var data = new LightmapData();
                data.lightmapNear = lightmap.Near;
                data.lightmapFar = lightmap.Far;

                // New entries go at the end. Example: with 2 scene lightmaps and 3 unmatched
                // stored ones, the stored ones get indices 2, 3 and 4.
                index = lightmaps.Count;
                lightmaps.Add(data);
            }

            lightmap.SetIndices(i, index);
        }

        LightmapSettings.lightmaps = lightmaps.ToArray();

        foreach (var i in State)
        {
            var renderer = i.Renderer;
            var filter = i.Filter;

            if (!renderer)
                continue;

            // Skips states whose recorded index has no stored lightmap.
            if (i.Index >= Lightmaps.Count)
                continue;

            // Lightmaps[i.Index] finds the right entry because SetIndices gave each entry its list
            // position as Index.
            renderer.lightmapIndex = Lightmaps[i.Index].Remapped;
            renderer.lightmapTilingOffset = i.Offset;

            // This writes the shared mesh, so every renderer using that mesh sees the restored
            // uv1.
            filter.sharedMesh.uv1 = i.UV1;
        }
    }

    private int GetExistingIndex(Lightmap lightmap)
    {
        var maps = LightmapSettings.lightmaps;
        for (var i = 0; i < maps.Length; i++)
        {
            // A match needs both the Near and the Far texture to be equal.
            if (maps[i].lightmapNear == lightmap.Near && maps[i].lightmapFar == lightmap.Far)
            {
                return i;
            }
        }

        return -1;
	}
}
