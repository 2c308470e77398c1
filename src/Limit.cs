/*
 * Drives a limit meter. Each AddTick adds 0.01, so 100 calls fill it. A full meter doubles
 * CombatSystem.limitDamage and AbilityManager.timeModifier for six seconds, after which both
 * return to 1 and the meter empties.
 */
using UnityEngine;
using UnityEngine.UI;

public class Limit : MonoBehaviour {

	public Image colorBar;
	public Text colorText;
	public Slider limitSlider;
	public Sound soundManager;

	private float limitDuration = 6f;

	private float limitValue;
	private float limitTick;
	private bool limitStarted;
	private bool speedPotionActivate;

	// Use this for initialization
	void Start () {
		limitSlider.value = limitValue;
		soundManager = GameObject.FindGameObjectWithTag("SoundSystem").GetComponent<Sound>();
	}
	
	// Update is called once per frame
	void Update () {
		// limitTick sums real frame time, so the boost lasts about six seconds at any frame rate;
		// AddTick does nothing while the boost runs.
		if (limitStarted) {
			limitTick += Time.deltaTime;
			if (limitTick >= limitDuration) {
				limitStarted = false;
				colorBar.color = new Color32(174, 83, 255, 255);
				colorText.color = new Color32(0, 0, 0, 255);
				CombatSystem.limitDamage = 1;
				AbilityManager.timeModifier = 1;
				limitValue = 0;
				limitSlider.value = limitValue;
			}
		}
	}

	public void AddTick()
	{
		if (!limitStarted) {
			limitValue += .01f;
			limitSlider.value = limitValue;

			if (limitValue >= 1.0f) {
				limitStarted = true;
				colorBar.color = new Color32(255,255,0,255);
				colorText.color = new Color32(255,255,0,255);
				CombatSystem.limitDamage = 2;
				AbilityManager.timeModifier = 2;
				limitTick = 0;
				soundManager.PlayAwakeningSE();
			}
		}
	}
}
