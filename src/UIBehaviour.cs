using UnityEngine;
using UnityEngine.UI;

public class UIBehaviour : MonoBehaviour {

	//reference the player
	public GameObject player;

	//reference all the canvases
	public GameObject pauseMenu;
	public GameObject winMenu;
	public GameObject loseMenu;
	public GameObject gameM;

	//timer
	//text for timer
	public Text timer;

	//health
	public Image health;
	//health script
	private int playerHealth;
	//total towers
	//text for towers
	public Text towers;
	//text for speed
	public Text speed;
	//text for instructions
	public Text playerText;

	//total towers destroyable;
	public int towersLeft;

	//timer
	public int minutes;
	public int seconds;
	//speed
	public int playerSpeed;

	// Use this for initialization
	void Start () {
		// Ten towers must be destroyed to win, and each turret's death decrements this.
		towersLeft = 10;

		pauseMenu.SetActive(false);
		winMenu.SetActive(false);
		loseMenu.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Once the player is destroyed, the HUD stops updating.
		if (player) {
			//change the fillAmount based on the player health
			playerHealth = player.GetComponent<PlayerBehaviour> ().health;
			// Maps health 0 to 30 onto 0 to 1. For example, 18 health gives 0.6.
			health.fillAmount = healthBar (playerHealth, 30, 0, 1);
			//change the color of the image based on health
			if (health.fillAmount < 0.6f) {
				health.color = Color.yellow;
			}
			if (health.fillAmount < 0.3f) {
				health.color = Color.red;
			}
			if (health.fillAmount > 0.6f) {
				health.color = new Color (0, 190 / 255f, 0);
			}

			//timer and stuff
			towers.text = "Towers: " + towersLeft;
			timer.text = gameM.GetComponent<GameBehaviour> ().minute + ":" + gameM.GetComponent<GameBehaviour> ().second;
			speed.text = "Speed: " + Mathf.Round (player.GetComponent<Rigidbody> ().velocity.magnitude);
			// The win menu shows once towersLeft reaches zero.
			if (towersLeft == 0) {
				winMenu.SetActive (true);
			}
		} else {
			return;
		}
	}

	//takes in health and returns a value between 0 and 1
	private float healthBar(int health, float maxHealth, float min, float max) {
		return health * (max - min) / (maxHealth - min) + min;
	}
}
