/*
 * Keeps a bot's health bar in sync while its renderer is visible: it scales the filled and empty
 * parts from the bot's health fraction and copies the camera rotation so the bar faces the viewer.
 * Start fills missing references from the parent bot, the main camera and child renderers.
 */
using UnityEngine;

public class BotHealthBar : MonoBehaviour {
    public BotController bot;
    public float percent;
    
    public Transform cameraTransform;
    public Renderer barRenderer;

    public Transform barIndicatorTransform;
    public Transform barBackTransform;

	// Use this for initialization
	void Start () {
	    if(bot == null)
        {
            bot = GetComponentInParent<BotController>();
        }

        if(cameraTransform == null)
        {
            cameraTransform = Camera.main.transform;
        }

        if(barRenderer == null)
        {
            barRenderer = GetComponentInChildren<Renderer>();
        }
        
    }
	
	// Update is called once per frame
	void Update () {
	
        if(barRenderer.isVisible)
        {
            // HealthCurrent is a float, so 4 / 10 gives an indicator width of 0.4 and a back width
            // of 0.6.
            percent = bot.HealthCurrent / bot.HealthMax;
            barIndicatorTransform.localScale = new Vector3(percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
            barBackTransform.localScale = new Vector3(1 - percent, barIndicatorTransform.localScale.y, barIndicatorTransform.localScale.z);
            
            transform.rotation = cameraTransform.rotation;
        }
        
    }
}
