/*
 * Pause menu that sets EnviromentController.paused while it is enabled and lets the player switch
 * between touch and tilt control. On enable it turns on the toggle that matches
 * CarController.useTouchInput. The _stopListening flag makes onControlTypeChange ignore any change
 * events this triggers. The description label shows the localized text for the active control
 * type.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public UIToggle touchControlToggle;
    public UIToggle tiltControlToggle;
    public UILabel descriptionLabel;

    // localization data names (for easy cahceing)
    public string tiltLocal = "control_tilt";
    public string touchLocal = "control_touch";

    private bool _stopListening = false;

    private bool _stopActions = false;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    public void stopActions()
    {
	    _stopActions = true;
    }
    public void activateActions()
    {
	    _stopActions = false;
    }
    protected void OnEnable()
    {
        EnviromentController.paused = true;
        _stopListening = true;
        bool useTouch = CarController.useTouchInput;
        if(useTouch)
        {
            touchControlToggle.value = true;
        }
        else
        {
            tiltControlToggle.value = true;
        }
        _stopListening = false;
        updateDescText();
    }

    protected void OnDisable()
    {
        EnviromentController.paused = false;
    }

    public void onControlTypeChange()
    {
        if(_stopListening)
            return;
        // Only the touch toggle is read; the tilt toggle being on simply means touch is off.
        CarController.useTouchInput = touchControlToggle.value;
        updateDescText();
    }
    
    private void updateDescText()
    {
        bool useTouch = CarController.useTouchInput;
        string desc = string.Empty;
        if(useTouch)
        {
            desc = Localization.Get(touchLocal);
        }
        else
        {
            desc = Localization.Get(tiltLocal);
        }

        descriptionLabel.text = desc;
    }
    public void changeCar()
    {
        Application.LoadLevel("CarSelection");
    }
}
