/*
 * Turns a removed shape into particles that fly toward the HP bar. Init hides the removed shape
 * and sets the particle count from the shape's area. It makes the particles emit from the shape's
 * mesh in the shape's colour, and it must run before the first Update. Update flattens the
 * particles onto ObstcaleZ, waits about one second, and then points every particle at the target
 * once. After that it removes particles that pass above the target, and it destroys this object
 * and the hidden shape when none are left.
 */
using UnityEngine;
using iSlash;

public class MoveToMoneny : MonoBehaviour
{
    //The default speed
    public float Speed = 5;
    public bool isFlag = true;
    ParticleSystem par;
    private ParticleSystem.Particle[] arrPar;
    private int arrCount;
    float flashTime;
    private Vector3 _targetPos;
    RemoveEntityView parent;
    // Use this for initialization
    void Awake()
    {
        isFlag = true;
    }
    void Start()
    {
      
        // Takes the point halfway along the HP bar's width, converts it to world space through the
        // main camera, and pins it to ObstcaleZ.
        _targetPos = BattleUIForm.HpBar.rectTransform.TransformPoint(BattleUIForm.hpMaxWidth / 2f, 0f, 0);
        _targetPos = Camera.main.ScreenToWorldPoint(_targetPos);
        _targetPos.z= ZCollection.ObstcaleZ;

    }

    // Update is called once per frame
    void Update()
    {

        // flashTime is zero only before the first time is added, so the flattening runs on the
        // first Update.
        if (flashTime == 0f)
        {
            arrCount = par.GetParticles(arrPar);

            for (int i = 0; i < arrCount; i++)
            {
                arrPar[i].position = new Vector3(arrPar[i].position.x, arrPar[i].position.y, ZCollection.ObstcaleZ);
            }
            par.SetParticles(arrPar, arrCount);
        }
        // The hold lasts until more than one second of deltaTime has built up, which is about 61
        // frames at 60 fps.
        if (flashTime <= 1f)
        {
            flashTime += Time.deltaTime;
            return;
        }


        if (isFlag)
        {
            // isFlag limits the homing step to a single frame. Emission stops so that no new
            // particles miss the redirect.
            isFlag = false;
            var emission = par.emission;
            emission.enabled = false;
            if (par && par.isPlaying)
            {
                arrCount = par.GetParticles(arrPar);


                for (int i = 0; i < arrCount; i++)
                {
                    Vector3 dir = _targetPos - arrPar[i].position;
                    dir.Normalize();
                    // Each particle keeps its current speed times Speed, aimed at the target. For
                    // example, a particle moving at 2 units per second becomes 10 units per second
                    // with the default Speed of 5.
                    arrPar[i].velocity = (arrPar[i].velocity.magnitude * dir * Speed) ;
                }
                par.SetParticles(arrPar, arrCount);
            }
        }
        else
        {
            if (par && par.isPlaying)
            {
                arrCount = par.GetParticles(arrPar);

                for (int i = 0; i < arrCount; i++)
                {

                    // A particle ends once it rises above the target's y, which counts as reaching
                    // the bar.
                    if (arrPar[i].position.y > _targetPos.y)
                    {
                        arrPar[i].remainingLifetime = 0f;

                    }

                }
                par.SetParticles(arrPar, arrCount);

            }
        }
        arrCount = par.GetParticles(arrPar);
        // Both objects are destroyed only when no live particles remain. The parent is the removed
        // shape that Init hid.
        if (arrCount == 0)
        {
            Destroy(gameObject);
            Destroy(parent.gameObject);
            
        }

    }
    internal void Init(RemoveEntityView removeView)
    {
        // The removed shape is hidden but kept alive, because its mesh is the emitter and its
        // object is destroyed only when the particles are gone.
        removeView.gameObject.SetActive(false);
        parent = removeView;
        par = GetComponentInChildren<ParticleSystem>();
    
        float area = SlashMath.PolyArea(parent.ShapeComponent.OriginPoints);
        // The area is truncated and multiplied by 5, with a floor of 5. For example, area 3.7
        // gives 15, and area 0.6 gives 0, which is raised to 5.
        int pMaxcount = ((int)(area)) * 5;
        if (pMaxcount < 5)
            pMaxcount = 5;
        var main = par.main;
        main.maxParticles = pMaxcount;
        // World simulation space keeps the particles from following this transform once they are
        // emitted.
        main.simulationSpace = ParticleSystemSimulationSpace.World;

        // The buffer matches maxParticles, so GetParticles can read every live particle.
        arrPar = new ParticleSystem.Particle[par.main.maxParticles];
        var shape = par.shape;
        shape.mesh = parent.ShapeComponent.MeshFilter.sharedMesh;
        ParticleSystem.MinMaxGradient parColor;
        parColor = par.main.startColor;
        parColor.color = removeView.ShapeColor;
        // The shape colour is written into the main module's startColor by reflection. The copied
        // gradient keeps its other settings, and only its colour changes.
        var t1 = par.main.GetType();
        var p1 = t1.GetProperty("startColor");
        p1.SetValue(par.main, parColor,null);

    }

}
