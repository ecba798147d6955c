/*
 * Drives a huntable animal that wanders, flees the player, dies when shot or touched, and later
 * respawns at its starting pose. Shots enter through checkHit: if the camera is 30 or more units
 * from the impact point, it starts a slow-motion bullet camera, and Update then runs only that
 * sequence until the bullet lands, initDead runs and the normal controls come back; shorter shots
 * and contact with the player call initDead at once. canCrush marks the animal as alive and
 * hittable, and deadTimer holds off all movement and respawn logic for 30 seconds after death.
 * Shared scene objects are reached through Main.instance.
 */
using System;
using UnityEngine;

public class Animal : MonoBehaviour
{
  /// <summary>
  /// Species codes held in ID; checkHit turns each into the name in the kill text, and any other ID
  /// gives an empty text.
  /// </summary>
  public const int RABBIT = 0;
  public const int DEER = 1;
  public const int CROC = 2;
  public const int BEAR = 3;
  public const int BOAR = 4;
  public const int WOLF = 5;

  public AnimationClip[] move;
  public AnimationClip[] idle;
  public AnimationClip dead;
  public float speed = 5;
  private Vector3 initPos;
  private Quaternion initRot;

  private bool isRun;
  public float runTime;
  private float idleTime;
  private float deadTimer;
  public int ID;
  private Vector3 targetRun;

  private Vector3 bulletStartPoint;
  private Vector3 bulletImpactPoint;
  private Vector3 camEndPoint;
  private Vector3 camStartPoint;
  private bool killCam;
  private float killCamTimer;
  private float killCamTimerTarget;
  private float camIdle;
  private bool doDead;

  /// <summary>
  /// Alive flag: any shot or player contact clears it so later hits are ignored, and only the
  /// respawn branch of Update sets it again.
  /// </summary>
  private bool canCrush = true;

  /// <summary>
  /// Seconds left before a wandering animal may be teleported home; fleeing resets it to 10.
  /// </summary>
  private float checkRespawn = 10;

  /// <summary>
  /// Phases for the kill camera's sway, started at random values in 0 to 1.
  /// </summary>
  private float sin;
  private float sin2;

  void Start()
  {
    initPos = transform.position;
    initRot = transform.rotation;
    sin = UnityEngine.Random.value;
    sin2 = UnityEngine.Random.value;
    tag = "Animal";
    // The first 60 seconds pass before idle wandering picks a new direction.
    idleTime = 60;
    // The integer overload of Random.Range excludes its maximum, so each component is a whole
    // number from -10 to 9.
    targetRun = new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));
  }

  public void OnCollisionEnter(Collision col)
  {
    if(col.collider.tag == "Player" && canCrush){
      initDead();
      return;
    }
  }

  /// <summary>
  /// Reports the kill to snipeScreen, then makes the body kinematic and a trigger so it stops
  /// reacting to and blocking physics, and starts the 30 second death timer.
  /// </summary>
  private void initDead()
  {
    Main.instance.fleshHitSound.Play();
    Main.instance.snipeScreen.kill(ID);

    deadTimer = 30;
    rigidbody.isKinematic = true;
    collider.isTrigger = true;
    animation.clip = dead;
    animation.Play();
    canCrush = false;
  }

  public void runAway()
  {
    // Points the run away from the player; Update moves the animal this way for runTime seconds.
    targetRun = transform.position - Main.instance.humanControl.transform.position;
    runTime = 4;
  }

  public void OnDrawGizmos()
  {
    if(killCam){
      Gizmos.DrawLine(bulletStartPoint, bulletImpactPoint);
      Gizmos.DrawLine(transform.position, bulletImpactPoint);
    }
  }

  public void checkHit(Vector3 hitPoint)
  {
    if(canCrush){
      bulletImpactPoint = hitPoint;
      camStartPoint = Main.instance.gameCam.transform.position;
      // The camera stops 1.5 units short of the impact along its own view direction, raised very
      // slightly.
      camEndPoint = bulletImpactPoint- (Main.instance.gameCam.transform.forward * 1.5f) + (Vector3.up * 0.008f);
      var camFlight = camEndPoint - camStartPoint;
      // Example: a 60 unit flight gives killCamTimerTarget 60 / 300 = 0.2 seconds of scaled time,
      // which at timeScale 0.1 takes about 2 real seconds.
      if(camFlight.magnitude >= 30){
        bulletStartPoint = camStartPoint + (Main.instance.gameCam.transform.forward * 0.5f) - (Main.instance.gameCam.transform.up * 0.018f);
        Time.timeScale = 0.1f;

        Main.instance.bulletAsset.SetActive(true);
        Main.instance.bulletAsset.transform.position = bulletStartPoint;
        Main.instance.bulletAsset.transform.LookAt(bulletImpactPoint);
        killCam = true;
        Main.instance.gameCam.fieldOfView = 3;
        killCamTimer = 0;
        camIdle = 2;
        doDead = true;
        killCamTimerTarget = camFlight.magnitude / 300f;
        Main.instance.humanControl.gameObject.SetActive(false);
        Main.instance.snipeScreen.gameObject.SetActive(false);

        // The distance shown is the bullet's path length rounded to whole units and labelled as
        // metres.
        int r = Mathf.RoundToInt((bulletStartPoint - bulletImpactPoint).magnitude);

        switch(ID){
          case RABBIT:
            Main.instance.killText.text = "Rabbit " + r + " m" ;
            break;
          case DEER:
            Main.instance.killText.text = "Deer " + r + " m" ;
            break;
          case BOAR:
            Main.instance.killText.text = "Boar " + r + " m" ;
            break;
          case BEAR:
            Main.instance.killText.text = "Bear " + r + " m" ;
            break;
          case WOLF:
            Main.instance.killText.text = "Wolf " + r + " m" ;
            break;
          case CROC:
            Main.instance.killText.text = "Crocodille " + r + " m" ;
            break;
          default:
            Main.instance.killText.text = string.Empty;
            break;
        }
      } else {
        initDead();
      }
      // Set on both branches, so a second shot during the kill camera or after death does nothing.
      canCrush = false;
    }
  }

  void Update()
  {
    if(killCam){
      // The first frame after the bullet arrives runs the death once (doDead); later frames count
      // camIdle down under timeScale 0.6 before play resumes.
      if(killCamTimer >= killCamTimerTarget){
        if(doDead){
          Instantiate(Main.instance.bloodSplat, bulletImpactPoint, Quaternion.identity);
          Main.instance.gameCam.fieldOfView = 60;
          Time.timeScale = 0.6f;
          Main.instance.bulletAsset.SetActive(false);
          initDead();
          doDead = false;
          Main.instance.killScreen.SetActive(true);
        } else {
          if(camIdle <= 0){
            Time.timeScale = 1;
            Main.instance.humanControl.gameObject.SetActive(true);
            Main.instance.killScreen.SetActive(false);
            Main.instance.snipeScreen.init();
            killCam = false;
          } else {
            camIdle -= Time.deltaTime;
          }
        }
      } else {
        killCamTimer += Time.deltaTime;
        sin += Time.deltaTime * 10;
        sin2 += Time.deltaTime * 60;
        // The camera lerps toward the impact, with jitter and sway scaled by the current field of
        // view, which rises from 3 toward 10 at 2 per scaled second.
        var camPos = Vector3.Lerp(camStartPoint, camEndPoint, killCamTimer / killCamTimerTarget) + 
          ((UnityEngine.Random.insideUnitSphere * 0.0001f) +
          (Main.instance.gameCam.transform.right * Mathf.Sin(sin) * 0.005f) +
          (Main.instance.gameCam.transform.forward * Mathf.Sin(sin2) * 0.08f))* Main.instance.gameCam.fieldOfView;
        Main.instance.gameCam.transform.position = camPos;
        Main.instance.bulletAsset.transform.position = Vector3.Lerp(bulletStartPoint, bulletImpactPoint, killCamTimer / killCamTimerTarget);
        Main.instance.gameCam.fieldOfView = Mathf.MoveTowards(Main.instance.gameCam.fieldOfView, 10, Time.deltaTime * 2); 
      }
      
      // Skips all movement and respawn logic while the kill camera runs.
      return;
    }

    if(deadTimer <= 0){
      var d = transform.position - Main.instance.humanControl.transform.position;

      if(canCrush){
        // Within 30 units of the player the animal flees for 2 seconds and the respawn countdown
        // restarts.
        if(d.magnitude <= 30){
          runTime = 2;
          checkRespawn = 10;
          targetRun = d;
        } else {
          // When idleTime runs out the animal either checks for respawn or starts a 1 second
          // random wander, then waits 5 to 29 seconds again.
          if(idleTime <= 0) {
            if(checkRespawn <= 0)
            {
              checkRespawn = 10;
              var rs = initPos - transform.position;
              // It is sent home only when both its start point and the player are at least 70
              // units away.
              if(rs.magnitude >= 70 && d.magnitude >= 70){
                transform.position = initPos;
              }
            } else {
              checkRespawn -= Time.deltaTime;
              targetRun = new Vector3(UnityEngine.Random.Range(-10, 10), 0, UnityEngine.Random.Range(-10, 10));
              runTime = 1;
            }
            idleTime = UnityEngine.Random.Range(5, 30);
          } else {      
            idleTime -= Time.deltaTime;
          }
          checkRespawn -= Time.deltaTime;
        }

        if(runTime > 0){
          // Zeroing y keeps the run on the horizontal plane at speed units per second.
          targetRun.y = 0;
          var target = transform.position + (targetRun.normalized) * speed * Time.deltaTime;
          transform.LookAt(target);
          transform.position = target;
          // isRun makes the random move clip start once per run instead of every frame.
          if(!isRun){
            animation.clip = move[UnityEngine.Random.Range(0, move.Length)];
            animation.Play();
            isRun = true;
          }
          runTime -= Time.deltaTime;
        } else {      
          if(isRun && runTime <= 0){
            animation.clip = idle[UnityEngine.Random.Range(0, idle.Length)];
            animation.Play();
            isRun = false;
          }
        }
      } else {
        
        // A dead animal respawns only when the player is 60 or more units from its body and over
        // 60 from its start point, restoring pose, physics and the alive flag.
        if(d.magnitude >= 60){
          var rs = initPos - Main.instance.humanControl.transform.position;
          if(rs.magnitude > 60){
            isRun = false;
            animation.clip = idle[UnityEngine.Random.Range(0, idle.Length)];
            animation.Play();
            transform.position = initPos;
            transform.rotation = initRot;
            rigidbody.isKinematic = false;
            collider.isTrigger = false;
            canCrush = true;
          }
        }
      }
    } else {
      deadTimer -= Time.deltaTime;
    }
    
  }
}
