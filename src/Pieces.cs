/*
 * Breaks an object into its child pieces and throws them apart. Awake turns each child into a
 * hidden physics body with a share of the total weight. SetStartSpeed stores a velocity that Start
 * then gives every piece at 80 percent. With at most one phase entry, Start pushes all pieces at
 * once; with more, Update fires the phases in order, half a second apart, each one pushing the
 * next run of phasePieces.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pieces : MonoBehaviour {

    public PieceFlyOffType flyOffType;
    public Vector3 explosionCenter;
		public float explodeForce = 8000f;
		public float explodeTorqueForce = 30000f;
		public float planeWeight = 20;
		public GameObject[] trails;
		public GameObject[] phasePieces;
    public PhaseExplosionInfo[] phaseInfo;
		
		List<GameObject> sons=new List<GameObject>();
		int curPhase;
		int curPhaseStartPiece;
		bool phaseExplosionStarted;
		float lastPhaseTime;
		Vector3 currentSpeed;


	void Awake(){
		foreach (var item in trails) {
			item.SetActive(false);
		}
		// Each child gets an equal share of planeWeight, so 20 over 4 children gives 5 each;
		// pieces that hold a child named trail are then set to 20 instead.
		float mass =planeWeight/(transform.childCount );
										for(int i =0;i < transform.childCount ; i++){
										sons.Add(transform.GetChild(i).gameObject);
										// Pieces stay hidden until Start switches them on.
										transform.GetChild(i).gameObject.SetActive(false);
										transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                                            transform.GetChild(i).gameObject.layer = LayerMask.NameToLayer("Enemy");
											sons[i].rigidbody.mass = mass;
											if(sons[i].transform.Find("trail") ){
												sons[i].rigidbody.mass = 20;
											}
										}
		}


		/// <summary>
		/// Only takes effect if called before Start runs, since Start reads currentSpeed once.
		/// </summary>
		public void SetStartSpeed(Vector3 speed){
		currentSpeed = speed;
		}
		
	  void Start ()
	    {
		foreach(GameObject item in trails){
		item.SetActive(true);
		}

				for(int i =0;i < sons.Count ; i++){
										sons[i].SetActive(true);
										sons[i].rigidbody.velocity = currentSpeed * 0.8f;

                    // In phased mode the pieces keep only the inherited velocity here and get
                    // their push later in Update.
                    if (phaseInfo.Length > 1)
                    {
                        curPhaseStartPiece = 0;
                        phaseExplosionStarted = true;
                    }
                    else
                    {
										Vector3 explodeDir;
                        if (flyOffType == PieceFlyOffType.AwayFromCenter)
                        {
                            // Random.Range scales the push to between 0.3 and 1 of full strength
                            // for each piece.
                            explodeDir = (sons[i].transform.position - explosionCenter).normalized * Random.Range(0.3f, 1);
                        }
                        else
                        {

                            explodeDir = Random.insideUnitSphere;
                        }

										sons[i].rigidbody.AddForce(explodeDir * explodeForce);
										sons[i].rigidbody.AddTorque(Random.insideUnitSphere * explodeTorqueForce ,ForceMode.Impulse);
                    }
				}
		}

    void Update()
        {
            if (phaseExplosionStarted &&
                curPhase < phaseInfo.Length)
            {
                // lastPhaseTime starts at 0, so the first phase fires on the first Update and each
                // later one waits more than 0.5 s. For example, counts of 3 and 2 push phasePieces
                // 0 to 2, then 3 to 4, then stop.
                if (lastPhaseTime <= 0 ||
                    Time.time - lastPhaseTime > 0.5f)
                {
                    for (int i = curPhaseStartPiece; i < curPhaseStartPiece + phaseInfo[curPhase].piecesCount; ++i)
                    {
                        Vector3 explodeDir;
                        if (flyOffType == PieceFlyOffType.AwayFromCenter)
                        {
                            explodeDir = (sons[i].transform.position - explosionCenter).normalized * Random.Range(0.3f, 1);
                        }
                        else
                        {

                            explodeDir = Random.insideUnitSphere;
                        }

                        phasePieces[i].rigidbody.AddForce(explodeDir * explodeForce);
                        phasePieces[i].rigidbody.AddTorque(Random.insideUnitSphere * explodeTorqueForce, ForceMode.Impulse);
                    }

                    phaseInfo[curPhase].explosion.Emit(1);
                    phaseInfo[curPhase].explosionSound.Play();
                    // The next phase begins at the piece after the last one pushed here.
                    curPhaseStartPiece += phaseInfo[curPhase].piecesCount;
                    ++curPhase;

                    lastPhaseTime = Time.time;
                }
            }
        }
	}
