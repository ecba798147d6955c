/*
 * Slides an object vertically between its placed height and an exit height, freezing its physics
 * while it moves. Awake records the placed height and sets the exit height 60 below it, or 20
 * above it if fromBottom is false. To enter, init picks a duration, freezes the bodies and hides
 * the object, then startDrop moves it to the exit height and shows it; Update lerps it down or up
 * to rest and unfreezes the bodies. exit lerps from the current height to the exit height, and at
 * the end Update deactivates the object; either way Update then disables itself.
 */
using UnityEngine;

public class GameBlock : MonoBehaviour
{

  private float dropTargetInit;
  private float dropTarget;
  private float dropTargetExit;
  public bool fromBottom = true;
  public float forceDropTime = -99;
  private float dropTimerMax;
  private float dropTimer;
  private bool enter = true;
  private bool reEnableRigidBody;
  public Rigidbody[] rigidBodies;

  void Start()
  {
  }

  void Awake()
  {
    dropTarget = transform.position.y;
    if(fromBottom){
      dropTargetExit = dropTarget - 60;
    } else {
      dropTargetExit = dropTarget + 20;
    }
  }

  public void startDrop()
  {
    var r_pos = transform.position;
    // Entry starts from the exit height, so init's starting height is overwritten here.
    dropTargetInit = dropTargetExit;
    r_pos.y = dropTargetInit;
    transform.position = r_pos;
    enter = true;

    gameObject.SetActive(true);
  }

  public void init()
  {
    enabled = true;
    enter = false;
    dropTimer = 0;
    var r_pos = transform.position;
    dropTargetInit = r_pos.y;
    // forceDropTime defaults to -99, so a random entry time of 0.1 to 0.225 seconds is used unless
    // a positive time is set.
    if(forceDropTime > 0){
      dropTimerMax = forceDropTime;
    } else {
      dropTimerMax = 0.1f + UnityEngine.Random.value / 8;
    }
    gameObject.SetActive(false);

    // Only a body that was dynamic is marked for unfreezing once the entry finishes.
    if(rigidbody != null && !rigidbody.isKinematic)
    {
      reEnableRigidBody = !rigidbody.isKinematic;
      rigidbody.isKinematic = true;
    }

    foreach(var a in rigidBodies)
      a.isKinematic = true;
  }

  public void exit()
  {
    enabled = true;
    dropTimer = 0;
    var r_pos = transform.position;
    dropTargetInit = r_pos.y;
    // Exits take a random 0.3 to 1.3 seconds.
    dropTimerMax = 0.3f + UnityEngine.Random.value;

    if(rigidbody != null){
      rigidbody.isKinematic = true;
    }

    foreach(var a in rigidBodies)
      a.isKinematic = true;

    enter = false;
  }

	void Update()
  {
    if(dropTimer < dropTimerMax){
      dropTimer += Time.deltaTime;
      var r_pos = transform.position;
      if(enter){
        r_pos.y = Mathf.Lerp(dropTargetInit, dropTarget, dropTimer / dropTimerMax);
      } else {
        r_pos.y = Mathf.Lerp(dropTargetInit, dropTargetExit, dropTimer / dropTimerMax);
      }
      transform.position = r_pos;
    } else {
      if(enter){
        if(reEnableRigidBody){
          rigidbody.isKinematic = false;
          // Sleep makes each unfrozen body start at rest rather than react to contacts straight
          // away.
          rigidbody.Sleep();
        }

        foreach(var a in rigidBodies){
          a.isKinematic = false;
          a.Sleep();
        }
        
      } else { 
        gameObject.SetActive(false);
      }
      enabled = false;
    }
	}
}
