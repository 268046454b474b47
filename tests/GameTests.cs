using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Avatar, sound channels, path finding and utilities.
public class GameTests
{
    /// <summary>
    /// OnSnEvent can stay private because SendMessage looks up non-public methods by name.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        public List<SnEventType> mEvents = new List<SnEventType>();
        void OnSnEvent(SnIChannel channel) { mEvents.Add(channel.pLastEvent); }
    }

    [Fact]
    public void Avatar_IsInstantiatedOnceFromItsPrefabAndPlacedAtAMarker()
    {
        AvAvatar.Init();
        GameObject avatar = AvAvatar.pObject;
        avatar.SetActive(false);
        // A second Init keeps the same object and makes it active again, so only one "PfAvatar"
        // exists.
        AvAvatar.Init();
        Assert.Same(avatar, AvAvatar.pObject);
        Assert.True(avatar.activeSelf);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameObject>(), o => o.name == "PfAvatar");

        GameObject marker = new GameObject("marker");
        marker.transform.position = new Vector3(1, 0, 2);
        marker.transform.rotation = Quaternion.Euler(0, 90, 0);
        AvAvatar.SetPosition(marker.transform);
        // A marker places the avatar 1.1 above it with its rotation; a plain position is used
        // exactly.
        Assert.Equal(new Vector3(1, 1.1f, 2), avatar.transform.position);
        Assert.Equal(marker.transform.rotation, avatar.transform.rotation);
        AvAvatar.SetPosition(new Vector3(5, 0, 5));
        Assert.Equal(new Vector3(5, 0, 5), avatar.transform.position);
    }

    [Fact]
    public void AvPart_CountsVariationsAndFindsTheFirstOfAName()
    {
        AvPart part = new GameObject("part").AddComponent<AvPart>();
        Assert.Equal(0, part.VariationCount());
        AvPart.Variation red = new AvPart.Variation();
        red._Name = "red";
        AvPart.Variation red2 = new AvPart.Variation();
        red2._Name = "red";
        // Null entries still count; FindVariation skips them and returns the first match, not
        // red2.
        part._Variations = new AvPart.Variation[] { null, red, red2 };

        Assert.Equal(3, part.VariationCount());
        Assert.Same(red, part.FindVariation("red"));
        Assert.Null(part.FindVariation("blue"));
    }

    static SnSettings Settings(string pool, string channel)
    {
        SnSettings settings = new SnSettings();
        settings._Pool = pool;
        settings._Channel = channel;
        return settings;
    }

    [Fact]
    public void Sound_PlaysOnAPoolOrNamedChannelWithItsSettingsAndReportsEvents()
    {
        Listener target = new GameObject("target").AddComponent<Listener>();
        SnSettings pooled = Settings("pool27", "");
        pooled._Volume = 0.5f;
        pooled._Pitch = 1.5f;
        pooled._MinVolume = 0.1f;
        pooled._MaxVolume = 0.9f;
        pooled._RolloffFactor = 0.3f;
        SnSound sound = new SnSound(new AudioClip("shot", 0.5f), pooled);

        SnIChannel a = sound.Play(false, target.gameObject);
        SnIChannel b = sound.Play();
        // The first channel is still playing, so the second play of the pool takes another one.
        Assert.NotSame(a, b);
        Assert.Equal("pool27", b.pPool);
        Assert.True(a.pAudioSource.isPlaying);
        Assert.Equal(new[] { 0.5f, 1.5f, 0.1f, 0.9f, 0.3f }, new[] { a.pAudioSource.volume, a.pAudioSource.pitch,
            a.pAudioSource.minVolume, a.pAudioSource.maxVolume, a.pAudioSource.rolloffFactor });

        SnSound voice = new SnSound(new AudioClip("line", 2f), Settings("pool27", "voice27"));
        SnIChannel named = voice.Play(false, target.gameObject);
        Assert.Equal("voice27", named.pName);
        // The named channel is busy, so a plain Play gives null, while Play(true, ...) restarts
        // it, sending STOP then PLAY.
        Assert.Null(voice.Play());
        Assert.Same(named, voice.Play(true, target.gameObject));

        Host.Wait(0.6f, 0, 0, (SnChannel)a);
        // Only a and the named channel report to target; the 2 s voice line is still playing, so
        // only a sends END.
        Assert.Equal(new[] { SnEventType.PLAY, SnEventType.PLAY, SnEventType.STOP, SnEventType.PLAY, SnEventType.END }, target.mEvents);
        Assert.False(a.pInUse);
        // A 0.5 s clip at pitch 1.5 ends after 0.5 / 1.5 ≈ 0.333 s.
        Assert.InRange(a.pUseTime, 0.33f, 0.37f);
        // The released channel is handed out again by the next play of its pool.
        Assert.Same(a, sound.Play());
    }

    [Fact]
    public void Channel_PauseStopLoopAndReleaseRules()
    {
        SnSettings looping = Settings("loop27", "");
        looping._Loop = true;
        looping._ReleaseOnStop = false;
        SnIChannel channel = new SnSound(new AudioClip("hum", 0.1f), looping).Play();

        // Aquire fails on a channel that Play has already taken.
        Assert.False(channel.Aquire());
        Host.Wait(0.5f, 0, 0, (SnChannel)channel);
        // A looping 0.1 s clip is still playing after 0.5 s and sends no END.
        Assert.Equal(SnEventType.PLAY, channel.pLastEvent);
        channel.Pause();
        Host.Wait(0.2f, 0, 0, (SnChannel)channel);
        Assert.Equal(SnEventType.PAUSE, channel.pLastEvent);
        channel.Stop();
        // With _ReleaseOnStop false, Stop keeps the channel in use until Release, which succeeds
        // only once.
        Assert.True(channel.pInUse);
        Assert.True(channel.Release());
        Assert.False(channel.Release());

        channel.pReleaseOnStop = true;
        channel.Aquire();
        channel.Stop();
        Assert.False(channel.pInUse);
    }

    // example/grid.bin: 10 by 10 cells of size 1 from (0, 0); cost 1 but for a wall at x = 5 for z = 0 to 7.
    static readonly string Grid = Path.Combine(AppContext.BaseDirectory, "grid.bin");

    // Loads an n by n grid of cost 1 from (0, 0), blocked along x = wallX.
    static void LoadGrid(int n, int wallX)
    {
        string file = Path.GetTempFileName();
        using (BinaryWriter w = new BinaryWriter(File.Create(file)))
        {
            foreach (float f in new float[] { 0, 0, n, n, 1 })
            {
                w.Write(f);
            }
            w.Write((ushort)n);
            w.Write((ushort)n);
            for (int i = 0; i < n * n; i++)
            {
                // A wallX of -1 matches no cell, so the whole grid is open.
                w.Write((byte)(i % n == wallX ? 0 : 1));
            }
        }
        mpPath.Initialize(file);
        File.Delete(file);
    }

    [Fact]
    public void Path_GoesAroundBlockedCellsFromStartToEnd()
    {
        // A missing file makes Initialize return false.
        Assert.False(mpPath.Initialize(Path.Combine(Path.GetTempPath(), "no-such-grid.bin")));
        Assert.True(mpPath.Initialize(Grid));

        Vector3[] points = mpPath.FindPath(new Vector3(1.5f, 0, 1.5f), new Vector3(8.5f, 0, 1.5f));

        Assert.Equal(new Vector3(1.5f, 0, 1.5f), points[0]);
        Assert.Equal(new Vector3(8.5f, 0, 1.5f), points[points.Length - 1]);
        // The wall covers z 0 to 7 at x = 5, so the path has to go round it at z 8 or above.
        Assert.Contains(points, p => p.z >= 8);
        for (int i = 1; i < points.Length; i++)
        {
            Assert.True(points[i].x >= points[i - 1].x, "points out of order");
        }
    }

    [Fact]
    public void Path_SmoothingKeepsEverySegmentOffBlockedCells()
    {
        mpPath.Initialize(Grid);

        Vector3[] points = mpPath.FindPath(new Vector3(9.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f));

        for (int i = 1; i < points.Length; i++)
        {
            // Each segment is sampled in steps of 0.005. Points within 0.3 of a cell corner (0.3²
            // = 0.09) may touch a blocked cell, since a diagonal cut past a corner passes along
            // its edge.
            for (float t = 0; t <= 1; t += 0.005f)
            {
                float x = points[i - 1].x + (points[i].x - points[i - 1].x) * t;
                float z = points[i - 1].z + (points[i].z - points[i - 1].z) * t;
                float cornerX = x - (float)Math.Round(x), cornerZ = z - (float)Math.Round(z);
                bool nearCorner = cornerX * cornerX + cornerZ * cornerZ < 0.09f;
                Assert.True(mpPath.mGrid[(int)x, (int)z] != 0 || nearCorner, "segment crosses blocked cell at " + x + "," + z);
            }
        }
    }

    [Fact]
    public void Path_EverySearchOnCellsNoEarlierSearchReachedFindsItsPath()
    {
        // Each load changes the cell count, so each search starts on untouched cells; 130 searches
        // pass the point where the search markers wrap.
        for (int i = 0; i < 130; i++)
        {
            // Grids of 5 and 40 alternate, giving 25 and 1600 cells, so no load keeps the cell
            // count of the one before.
            LoadGrid(i % 2 == 0 ? 5 : 40, -1);
            Assert.NotNull(mpPath.FindPath(new Vector3(0.5f, 0, 0.5f), new Vector3(3.5f, 0, 2.5f)));
        }
    }

    [Fact]
    public void Path_IsNullWhenTheEndCannotBeReached()
    {
        LoadGrid(5, 2);
        // The wall at x = 2 spans every z, so there is no route from x 0 to x 4.
        Assert.Null(mpPath.FindPath(new Vector3(0.5f, 0, 0.5f), new Vector3(4.5f, 0, 0.5f)));
    }

    [Fact]
    public void Utilities_ChangeRenderersLayersAndTexturesOverAHierarchy()
    {
        GameObject root = new GameObject("root");
        GameObject child = new GameObject("child");
        child.transform.parent = root.transform;
        Renderer[] renderers = { root.AddComponent<Renderer>(), child.AddComponent<Renderer>() };
        foreach (Renderer r in renderers)
        {
            r.materials = new Material[] { new Material(Shader.Find("Diffuse")) };
        }

        // Self-lite swaps "Diffuse" for "Self-Illumin/Diffuse" on every renderer below root, and
        // false swaps it back.
        UtUtilities.SetObjectSelfLite(root.transform, true);
        UtUtilities.SetObjectCastShadow(root.transform, false);
        UtUtilities.SetObjectReceiveShadow(root.transform, false);
        UtUtilities.SetLayerRecursively(root, 5);
        Texture2D skin = Host.Tex("skin");
        UtUtilities.SetObjectTexture(root, 0, skin);

        foreach (Renderer r in renderers)
        {
            Assert.Equal("Self-Illumin/Diffuse", r.materials[0].shader.name);
            Assert.False(r.castShadows);
            Assert.False(r.receiveShadows);
            Assert.Equal(5, r.gameObject.layer);
        }
        Assert.Same(skin, UtUtilities.GetObjectTexture(root, 0));
        // The texture set through root is not read back from the child.
        Assert.Null(UtUtilities.GetObjectTexture(child, 0));
        UtUtilities.SetObjectSelfLite(root.transform, false);
        Assert.Equal("Diffuse", renderers[1].materials[0].shader.name);
        Assert.Equal(new Vector3(4, 0, 0), UtUtilities.MoveAlongVector(Vector3.zero, new Vector3(10, 0, 0), 4));
        // The move stops at the end point: 12 is more than the 10 to go, so it gives (10, 0, 0).
        Assert.Equal(new Vector3(10, 0, 0), UtUtilities.MoveAlongVector(Vector3.zero, new Vector3(10, 0, 0), 12));
        Assert.Null(RsResourceManager.FindTexture("anything"));
    }
}
