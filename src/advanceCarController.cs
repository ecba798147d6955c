/*
 * Adds two-zone touch controls on top of the racing kit's car controller. A touch that begins on
 * the left half of the screen becomes the steering touch and one on the right half the throttle
 * touch; each is tracked by finger ID, places its widget at the finger and passes later moves to
 * it. Without a throttle touch, throttleInput decays and the brake is held; without a steering
 * touch, steerInput holds for 0.5 seconds and then returns to zero. base.Update runs last, so
 * these inputs are used in the same frame.
 */
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar.CarControllers;

public class AdvanceCarController : RGKCar_C2_ControllerControllerBase {
  public static AdvanceCarController instance;
  public Camera cam;

  public Race_Camera raceCam;

  public static float maxSteerAngle = 30;

  public steerInterface steerGUI;
  public accelInterface accelGUI;

  private int steerTouchID = -1;
  private int accelTouchID = -1;

  private float steerCounter;
  private float reverseTimeCounter;

  private Vector3 steerInit;

	void Start()
  {
    Debug.Log(name);
    // The static instance points to whichever controller ran Start most recently.
    instance = this;
    steerGUI.gameObject.SetActive(false);
    accelGUI.gameObject.SetActive(false);
    base.Start();
	}

	void Update ()
  {
    int tCount = Input.touchCount;
    // With no fingers down both widgets hide and both slots are freed.
    if(tCount == 0){
      steerGUI.gameObject.SetActive(false);
      accelGUI.gameObject.SetActive(false);
      accelTouchID = -1;
      steerTouchID = -1;
    } else {
      // Walks the touches from last to first.
      while(tCount > 0){
        tCount--;
        var tc = Input.touches[tCount];
        var p = tc.position;
        switch(tc.phase){
          case TouchPhase.Began:
            if(p.x <= Screen.width / 2){
              if(steerTouchID < 0){
                // One finger can never hold both controls at once.
                if(tc.fingerId != accelTouchID){
                  var ws = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
                  // The steering widget is shifted on x by the current steer value and the
                  // throttle widget on y by the current throttle, with z flattened to 0.
                  ws.x -= steer;
                  ws.z = 0;
                  steerGUI.transform.position = ws;
                  steerGUI.init();
                  steerTouchID = tc.fingerId;
                  // Starts the 0.5 second window during which steering is kept after this finger
                  // lifts.
                  steerCounter = 0.5f;
                }
              }
            } else {
              if(accelTouchID < 0){
                if(tc.fingerId != steerTouchID){
                  var ws = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
                  ws.y -= throttleInput;
                  ws.z = 0;
                  accelGUI.transform.position = ws;
                  accelGUI.init();
                  accelTouchID = tc.fingerId;
                }
              }
            }
            break;

          case TouchPhase.Moved:
            if(tc.fingerId == steerTouchID){
              var ws = cam.ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
              steerGUI.updateTouch(ws);
            } else if(tc.fingerId == accelTouchID){
              var ws = cam.ScreenToWorldPoint(new Vector3(p.x, p.y , 0));
              accelGUI.updateTouch(ws);
            }
            break;

          case TouchPhase.Ended:
          case TouchPhase.Canceled:
            // An ended or cancelled touch frees only the slot it held.
            if(tc.fingerId == steerTouchID){
              steerGUI.gameObject.SetActive(false);
              steerTouchID = -1;
            } else if(tc.fingerId == accelTouchID){
              accelGUI.gameObject.SetActive(false);
              accelTouchID = -1;
            }
            break;
        }
      }
    }

    if(accelTouchID < 0){
      // Applied every frame, so from 1 the throttle falls to 0.027 after three frames; the decay
      // speed depends on frame rate.
      throttleInput *= 0.3f;
      BrakePressed = true;
    }

    if(steerTouchID < 0){
      if(steerCounter <= 0)
        steerInput = 0;
      else
        steerCounter -= Time.deltaTime;
    }
    
	  base.Update();
	}
}
