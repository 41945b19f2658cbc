/*
 * Spawns Count particles across the width of this RectTransform and makes them pulse. Each respawn
 * assigns the next horizontal slot, a random drift and a fade, and each tick ProcessParticle sets
 * the scale from the sine of a slowly rising angle offset by the particle's ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleObject : MonoBehaviour
{
    public int Count = 0;
    public Transform ParticlePrefab;
    public Transform Canvas;

    ParticlePool _ParticlePool = new ParticlePool();

    int _Which = 0;

    float _Angle = 0;
    float _Width;

    void RespawnParticle(Particle particle)
    {
        float interval = _Width / Count;
        // Count / 2 is integer division, so width 400 and Count 4 give slots at -200, -100, 0 and
        // 100.
        float x = interval * (_Which - Count / 2);
        particle.Lives = 1;
        particle.Duration = 1.50f;
        particle.Position = new Vector3(x, 0, 0);
        particle.PositionV = new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), 0);
        particle.Colour = new Color(1, 1, 1, 1);
        particle.ColourV = new Color(0, 0, 0, -0.5f);

        _Which++;
        if (_Which == Count)
        {
            _Which = 0;
        }
    }

    void ProcessParticle(Particle particle)
    {
        int id = particle.ID;
        float width = _Width / 400f;
        float increment = 90f / Count;
        float a = _Angle + (id * increment);
        float s = Mathf.Sin(a * Mathf.Deg2Rad) * width;
        particle.Scale = new Vector3(s, s, 1f);
    }

    void Start()
    {
        _Width = this.GetComponent<RectTransform>().rect.width;
        for (int i = 0; i < Count; i++)
        {
            // The pool's Spawn calls Spawn before these delegates are attached, so the explicit
            // Spawn below is what first positions a new particle.
            var particle = _ParticlePool.Spawn(ParticlePrefab, Canvas);
            particle.RespawnAction += RespawnParticle;
            particle.ProcessAction += ProcessParticle;
            particle.ID = i;
            // Staggers the start delays: Count 4 gives 0, 0.125, 0.25 and 0.375 seconds.
            particle.Time = -i / (Count * 2f);
            particle.Spawn();
        }
    }

    void FixedUpdate()
    {
        _ParticlePool.Update(Time.fixedDeltaTime);

        _Angle += 1 * Time.fixedDeltaTime;
        if (_Angle > 180)
        {
            _Angle -= 180;
        }
    }
}
