/*
 * A single UI image particle driven by per-second velocities for position, scale, rotation and
 * colour. Time may start negative as a spawn delay, and while it is below zero the image is hidden
 * and nothing moves. Each Update adds dt to Time, runs the optional ProcessAction hook, integrates
 * the velocities and writes the results to the image's transform and colour. Once Time passes
 * Duration, the particle either respawns through RespawnAction or, when its lives run out,
 * deactivates.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle
{
    ParticlePool _Parent;
    public ParticlePool Parent { get { return _Parent; } }

    public Particle(ParticlePool parent)
    {
        _Parent = parent;
    }

    public enum eResult
    {
        INACTIVE,
        DESTROYED,
        RESPAWN,
        UPDATED,
        PENDING
    };

    public delegate void Process(Particle particle);
    public delegate void Respawn(Particle particle);

    public Process ProcessAction;
    public Respawn RespawnAction;

    bool _Active = false;
    /// <summary>
    /// Image must be assigned before Active is set, since the setter shows or hides its game
    /// object.
    /// </summary>
    public bool Active
    {
        get { return _Active; }
        set
        {
            _Active = value;
            _Image.gameObject.SetActive(_Active);
        }
    }

    int _ID = 0;
    public int ID
    {
        get { return _ID; }
        set { _ID = value; }
    }

    float _Duration = 0;
    public float Duration
    {
        get { return _Duration; }
        set { _Duration = value; }
    }

    float _Time = 0;
    public float Time
    {
        get { return _Time; }
        set { _Time = value; }
    }

    /// <summary>
    /// -1, or any value not above zero, means unlimited respawns, because only positive lives are
    /// decremented.
    /// </summary>
    int _Lives = -1;
    public int Lives
    {
        get { return _Lives; }
        set { _Lives = value; }
    }

    Image _Image = null;
    public Image Image
    {
        get { return _Image; }
        set { _Image = value; }
    }

    Vector3 _Position = new Vector3();
    public Vector3 Position
    {
        get { return _Position; }
        set { _Position = value; }
    }

    Vector3 _Scale = new Vector3(1, 1, 1);
    public Vector3 Scale
    {
        get { return _Scale; }
        set { _Scale = value; }
    }

    float _Rotation = 0;
    public float Rotation
    {
        get { return _Rotation; }
        set { _Rotation = value; }
    }

    Color _Colour = new Color(1, 1, 1, 1);
    public Color Colour
    {
        get { return _Colour; }
        set { _Colour = value; }
    }


    Vector3 _PositionV = new Vector3();
    public Vector3 PositionV
    {
        get { return _PositionV; }
        set { _PositionV = value; }
    }

    Vector3 _ScaleV = new Vector3();
    public Vector3 ScaleV
    {
        get { return _ScaleV; }
        set { _ScaleV = value; }
    }

    float _RotationV = 0;
    public float RotationV
    {
        get { return _RotationV; }
        set { _RotationV = value; }
    }

    /// <summary>
    /// Colour change per second: an alpha velocity of -0.5 fades full alpha to 0.25 over a 1.5
    /// second life.
    /// </summary>
    Color _ColourV = new Color(0, 0, 0, 0);
    public Color ColourV
    {
        get { return _ColourV; }
        set { _ColourV = value; }
    }

    public void Spawn()
    {
        if (RespawnAction != null)
        {
            RespawnAction(this);
        }
    }

    public virtual eResult Update(float dt)
    {
        if (_Active == false)
        {
            return eResult.INACTIVE;
        }

        _Time += dt;
        if (_Time >= 0)
        {
            if (_Image.gameObject.activeSelf == false)
            {
                _Image.gameObject.SetActive(true);
            }

            if (ProcessAction != null)
            {
                ProcessAction(this);
            }

            _Position += _PositionV * dt;
            _Scale += _ScaleV * dt;
            _Rotation += _RotationV * dt;
            _Colour += _ColourV * dt;

            // A Duration of 0 or less never expires. With Lives at 1, the first expiry drops it to
            // 0 and the particle deactivates instead of respawning.
            if (_Duration > 0 && _Time >= _Duration)
            {
                if (_Lives > 0)
                {
                    _Lives--;
                    if (_Lives == 0)
                    {
                        Active = false;
                        return eResult.DESTROYED;
                    }
                }

                RespawnAction(this);
                // Subtracting Duration rather than zeroing keeps the overshoot: with Duration 1.5
                // and Time 1.52, the next cycle starts at 0.02.
                _Time -= _Duration;
                // This returns before the transform write, so the respawned values reach the image
                // on the next Update.
                return eResult.RESPAWN;
            }
        }
        else if (_Image.gameObject.activeSelf == true)
        {
            _Image.gameObject.SetActive(false);
        }

        _Image.transform.localPosition = _Position;
        _Image.transform.localScale = _Scale;
        // Rotation is in degrees about z.
        _Image.transform.localRotation = Quaternion.Euler(0, 0, _Rotation);
        _Image.color = _Colour;

        return eResult.UPDATED;
    }

}
