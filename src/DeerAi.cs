/*
 * Moves a deer along a NavMesh between named waypoints, changing its gait and speed by player
 * distance and hit count until a third hit kills it. Start caches the player and twenty waypoints,
 * and Update picks a random waypoint each time timethink counts down to zero, then walks, runs or
 * sprints toward it. ApplyDamage raises BulletHit, which Update reads every frame to switch
 * between calm, fleeing and dying behaviour. On death it lowers GameMaster.totalEnemy and adds 50
 * score once.
 */
using UnityEngine;
using UnityEngine.AI;

public class DeerAi : MonoBehaviour
{
    public float Speed = 1f;
    public float attacktime = 15f;
    public int BulletHit = 1;

    private NavMeshAgent agent;
    public AudioClip Attacksound;

    public GameObject[] Targets;
    public GameObject targetPosition;
    public GameObject Player;
    public float PlayerDistance;

    public int timethink;
    public bool run;

    private int index;
    private float distance;

    //Shoot Script
    public Transform BloodSpawn;
    public GameObject Blood;


    // Timers and counters
    private float fireCounter;
    public float fireDelay;
    public static float health;
    bool togle;


	// Start is called before the first frame update
	void Start()
    {
        togle = true;
        fireDelay = 2.11f;
        Player = GameObject.FindGameObjectWithTag("Player");
        Targets = new GameObject[20];//total targets  point to walk

        for (int i = 0; i < Targets.Length; i++)
        {
            // Slot i gets the object named "Waypoint" plus i+1, so the names run from Waypoint1 to
            // Waypoint20.
            Targets[i] = GameObject.Find("Waypoint" + (i + 1)); //finds each waypoint by its name
        }

        agent = GetComponent<NavMeshAgent>();

    }

    // Update is called once per frame
    void Update()
    {
        fireCounter = fireCounter + Time.deltaTime;//count every frame
        PlayerDistance = Vector3.Distance(Player.transform.position, transform.position);//distance from player to deer

        // When unhurt, the deer's behaviour depends on the player's distance: beyond 30 it
        // wanders, between 20 and 30 it runs, and under 20 it runs fast. At exactly 30 or 20 no
        // branch runs, so the agent keeps its last destination and speed.
        if (BulletHit == 1)
        {
            if (PlayerDistance > 30)
            {
                // timethink counts frames, not seconds. A new target is held for 200 to 399
                // frames, since integer Random.Range excludes its upper bound; for example, 300
                // frames at 60 fps is about five seconds.
                if (timethink <= 0)
                {
                    timethink = Random.Range(200, 400);
                    // The upper bound is exclusive, so index stays within 0 to 19.
                    index = Random.Range(0, Targets.Length);
                    targetPosition = Targets[index];
                }
                else
                {
                    timethink--;



                    distance = Vector3.Distance(targetPosition.transform.position, transform.position);

                    // Within 2 units of the waypoint, the deer idles by targeting its own position
                    // at speed 0 until timethink expires and a new waypoint is chosen.
                    if (distance < 2)
                    {
                        gameObject.GetComponent<Animation>().CrossFade("Idle1", 0.5f);
                        agent.speed = 0;
                        agent.SetDestination(this.transform.position);
                    }
                    else
                    {
                        gameObject.GetComponent<Animation>().CrossFade("Walk", 0.5f);
                        agent.speed = 1;
                        agent.SetDestination(targetPosition.transform.position);
                    }
                }
            }

            else if (PlayerDistance < 30 && PlayerDistance > 20)
            {
                if (timethink <= 0)
                {
                    timethink = Random.Range(200, 400);
                    index = Random.Range(0, Targets.Length);
                    targetPosition = Targets[index];

                }
                else
                {
                    timethink--;
                    distance = Vector3.Distance(targetPosition.transform.position, transform.position);
                    gameObject.GetComponent<Animation>().CrossFade("Run", 0.5f);
                    agent.speed = 3.5f;
                    agent.SetDestination(targetPosition.transform.position);
                    

                }
            }
            else if (PlayerDistance < 20)
            {
                if (timethink <= 0)
                {
                    timethink = Random.Range(200, 400);
                    index = Random.Range(0, Targets.Length);
                    targetPosition = Targets[index];

                }
                else
                {
                    timethink--;
                    distance = Vector3.Distance(targetPosition.transform.position, transform.position);
                    gameObject.GetComponent<Animation>().CrossFade("Run Fast", 0.5f);
                    agent.speed = 5.5f;
                    agent.SetDestination(targetPosition.transform.position);
                }
            }




        }


        else if (BulletHit >= 2 && BulletHit  <3)
        {
            // After one hit, the deer ignores the player's distance and sprints between random
            // waypoints at speed 5.
            if (timethink <= 0)
            {
                timethink = Random.Range(200, 400);
                index = Random.Range(0, Targets.Length);
                targetPosition = Targets[index];

            }
            else
            {
                timethink--;
                distance = Vector3.Distance(targetPosition.transform.position, transform.position);
                gameObject.GetComponent<Animation>().CrossFade("Run Fast", 0.5f);
                agent.speed = 5f;
                agent.SetDestination(targetPosition.transform.position);
            }
            
        }

        else if (BulletHit >= 3)
        {
            // ApplyDamage caps BulletHit at 3, so this branch repeats every frame until Destroy
            // removes the object 4.4 seconds later.
            agent.speed = 0;

            
            
            gameObject.GetComponent<Animation>().CrossFade("Death", 0.1f);
            Destroy(gameObject, 4.4f);
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            // The togle flag makes the enemy-count decrement and the 50-point reward happen only
            // once, although this branch runs every frame.
            if (togle )
            {
                GameObject.Find("GameManager").GetComponent<GameMaster>().totalEnemy--;
                GameObject.Find("GameManager").GetComponent<ScoreManager>().AddScore(50);
               
                togle = false;
            }
        }






    }

    public void ApplyDamage()
    {


        // Further hits at 3 only log, which keeps BulletHit in the death range.
        if (BulletHit < 3)
        {
            BulletHit++;
        }
        Debug.Log("Got hit");
    }
}
