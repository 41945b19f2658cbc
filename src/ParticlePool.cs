/*
 * Owns a list of particles whose UI images are created from a prefab, reusing inactive ones before
 * creating new ones. Update drives every particle while playing, which is the default state since
 * PLAYING is the enum's first value. Once no particle is active it asks FinishedAction whether to
 * keep them, and a false answer destroys all images and empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParticlePool
{
    public enum ePlaybackState
    {
        PLAYING,
        PAUSED
    }

    public delegate void Process(ParticlePool pool);
    public delegate bool Finished(ParticlePool pool);

    List<Particle> _Particles = new List<Particle>();

    Process _ProcessAction;
    public Process ProcessAction { get { return _ProcessAction; } set { _ProcessAction = value; } }

    Finished _FinishedAction;
    public Finished FinishedAction { get { return _FinishedAction; } set { _FinishedAction = value; } }

    ePlaybackState _PlaybackState;

    public Particle Spawn(Transform prefab, Transform canvas)
    {
        Particle p = null;
        // The first inactive particle is reused along with its earlier fields and delegates.
        foreach (Particle p2 in _Particles)
        {
            if (p2.Active == false)
            {
                p = p2;
                break;
            }
        }

        if (p == null)
        {
            p = new Particle(this);
            p.Image = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)).GetComponent<Image>();
            _Particles.Add(p);

            p.Image.transform.SetParent(canvas);
        }

        p.Active = true;
        // Spawn runs RespawnAction only if one is already attached, which for a newly created
        // particle it is not.
        p.Spawn();

        return p;
    }

    public virtual void Update(float dt)
    {
        if (_PlaybackState != ePlaybackState.PLAYING)
        {
            return;
        }

        if (_ProcessAction != null)
        {
            _ProcessAction(this);
        }

        int count = _Particles.Count;
        foreach (Particle p in _Particles)
        {
            Particle.eResult result = p.Update(dt);
            if (result == Particle.eResult.INACTIVE)
            {
                count--;
            }
        }

        // An empty pool also counts as finished.
        if (count == 0 && _FinishedAction != null)
        {
            if (_FinishedAction(this) == false)
            {
                Cleanup();
            }
        }
    }

    /// <summary>
    /// Hides every particle but keeps it for reuse by Spawn, unlike Cleanup.
    /// </summary>
    public void Deactivate()
    {
        foreach (Particle p in _Particles)
        {
            p.Active = false;
        }
    }

    public void Cleanup()
    {
        foreach (Particle p in _Particles)
        {
            UnityEngine.Object.Destroy(p.Image.gameObject);
        }
        _Particles.Clear();
    }

    public void Play()
    {
        _PlaybackState = ePlaybackState.PLAYING;
    }

    public void Pause()
    {
        _PlaybackState = ePlaybackState.PAUSED;
    }

}
