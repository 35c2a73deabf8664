/*
 * Turns keyboard keys, on-screen buttons and an optional cross-platform joystick into
 * HorizontalAxis, VerticalAxis and flags for brake, booster and wings. OnEnable picks the joystick
 * or button UI from the PlayerPrefs key "selectionMode" and subscribes to the static OnpointerDown
 * events, and OnDisable removes those handlers. All input sources write TargetHorizontal and
 * TargetVerical through the Set methods. Update then copies TargetHorizontal into HorizontalAxis
 * and sets VerticalAxis to 1, or to -1 while brakes are on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This class is responsible for user inputs from all the possible behaviours. we can acn add another types of controls 
/// with each game depending on the requirements of the developers.
/// </summary>
public class InputController : MonoBehaviour
{
    /// <summary>
    /// Always -1, 0 or 1, copied from TargetHorizontal each Update.
    /// </summary>
    public float HorizontalAxis;
    /// <summary>
    /// Depends only on isBrakesOn, never on TargetVerical.
    /// </summary>
    public float VerticalAxis;
    public static InputController Static;
    public GameObject JoyStick_mode;
    public GameObject Button_mode;

    /// <summary>
    /// Halved on every OnEnable in joystick mode, so repeated enabling keeps shrinking it, for
    /// example 8 to 4 to 2.
    /// </summary>
    [SerializeField]
    private float AxisSpeed;
    [Range(-1, 1)]
    public float TargetHorizontal;
    [Range(-1, 1)]
    public float TargetVerical;
    public bool isBrakesOn;
    public bool isbooster;
    bool isJoyStickMode;

    public bool isWingsActive;
    // Use this for initialization
    void OnEnable()
    {

        // The key defaults to 2 (buttons). Any value other than 1 or 2 leaves both panels and
        // isJoyStickMode as they were.
        if (PlayerPrefs.GetInt("selectionMode", 2) == 1)
        {
            JoyStick_mode.SetActive(true);
            Button_mode.SetActive(false);
            isJoyStickMode = true;
            AxisSpeed -= AxisSpeed / 2;

        }
        else if (PlayerPrefs.GetInt("selectionMode", 2) == 2)
        {
            JoyStick_mode.SetActive(false);
            Button_mode.SetActive(true);
            isJoyStickMode = false;

        }
        // Pairs with the removal in OnDisable, so each enable adds exactly one handler and a
        // disabled controller no longer receives the static events.
        OnpointerDown.buttonDown += onButtonDown;
        OnpointerDown.buttonUp += onButtonUp;
    }
    void OnDisable()
    {
        OnpointerDown.buttonDown -= onButtonDown;
        OnpointerDown.buttonUp -= onButtonUp;
    }


    private void onButtonDown(object obj, EventArgs args)
    {
        // The button is identified by its sender's ToString(), matched case-sensitively against
        // the exact strings below. Unknown names are ignored.
        string buttonName = obj.ToString();
        switch (buttonName)
        {
            case "Forward":
                SetVerticalAxisToOne();
                break;
            case "backWard":
                SetVerticalAxisToMinuesOne();
                break;
            case "Left":
                SetHorizontalAxisToMinuesOne();
                break;
            case "Right":
                SetHorizontalAxisToOne();
                break;
            case "Brake":
                isBrakesOn = true;
                // Update forces VerticalAxis to -1 whenever isBrakesOn is true.
                SetVerticalAxisToMinuesOne();
                break;
            case "Exit":
                Application.LoadLevel(0);
                break;
            case "Wings":
                isWingsActive = true;
                break;
            case "Booster":
                // Boosting starts only with more than 0.2 energy, but release always clears it.
                // This needs Ace_IngameUiControl.Static to be set already.
                if (Ace_IngameUiControl.Static.nitrousEnergy > 0.2f)
                {
                    isbooster = true;
                }
                break;
        }
    }



    private void onButtonUp(object obj, EventArgs args)
    {
        string buttonName = obj.ToString();
        switch (buttonName)
        {
            case "Forward":
                SetVerticalAxisToZero();
                break;
            case "backWard":
                SetVerticalAxisToZero();
                break;
            case "Left":
                SetHorizontalAxisToZero();
                break;
            case "Right":
                SetHorizontalAxisToZero();
                break;
            case "Brake":
                isBrakesOn = false;
                break;
            case "Wings":
                isWingsActive = false;
                break;
            case "Booster":
                isbooster = false;
                break;
        }
    }



    void Start()
    {
        // Assigned in Start, which runs after OnEnable, so other scripts can't use Static during
        // their own enable.
        Static = this;
    }

    // Update is called once per frame
    void Update()
    {
        Inputkeys();
        // Runs after the keyboard check, so in joystick mode the stick overrides keyboard steering
        // every frame and sets it to 0 while the stick is centred.
        if (isJoyStickMode)
        {
            if (CrossPlatformInputManager.GetAxis("Horizontal") > 0)
            {
                SetHorizontalAxisToOne();
            }
            else if (CrossPlatformInputManager.GetAxis("Horizontal") < 0)
            {
                SetHorizontalAxisToMinuesOne();
            }
            else
            {
                SetHorizontalAxisToZero();
            }
        }

        HorizontalAxis = TargetHorizontal;

        if (!isBrakesOn)
        {
            VerticalAxis = 1;
        }
        else
        {
            VerticalAxis = -1;
        }
    }

    public void SetVerticalAxisToOne()
    {
        TargetVerical = 1;
    }

    public void SetVerticalAxisToZero()
    {
        TargetVerical = 0;
    }

    public void SetVerticalAxisToMinuesOne()
    {
        TargetVerical = -1;
    }

    public void SetHorizontalAxisToOne()
    {
        TargetHorizontal = 1;
    }

    public void SetHorizontalAxisToMinuesOne()
    {
        TargetHorizontal = -1;
    }

    public void SetHorizontalAxisToZero()
    {
        TargetHorizontal = 0;
    }

    /// <summary>
    /// Only press and release edges are seen. Example: hold A, then D, and the value becomes 1.
    /// Releasing A then sets it to 0 even though D is still held.
    /// </summary>
    void Inputkeys()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            SetVerticalAxisToOne();
        }
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
        {
            SetVerticalAxisToZero();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            SetVerticalAxisToMinuesOne();
        }
        if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
        {
            SetVerticalAxisToZero();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            SetHorizontalAxisToMinuesOne();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
        {
            SetHorizontalAxisToZero();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            SetHorizontalAxisToOne();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
        {
            SetHorizontalAxisToZero();
        }
    }
}
