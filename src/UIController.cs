/*
 * Runs the gameplay HUD. Awake subscribes to observer events, spawns the saved player choice and
 * the first enemy, and sets the avatars. Hit events rescale the health bars. Each OnSpawnEnemy
 * advances n to the next enemy prefab with a faster timeRate until the list runs out, then shows
 * the win panel, after an ad video when one is ready. Buttons forward moves and skills to the
 * ActionController singleton or reload scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Observer;

public enum EventID
{
	None,
	OnPlayerHit,
	OnEnemyHit,
	OnGameOver,
	OnSpawnEnemy,
	OnLose
}

public class UIController : MonoBehaviour
{
    public Image PlayerHP;
    public Image EnemyHp;
    public Image avaPlayer;
    public Image avaEnemy;
    public List<GameObject> listEnemy;
    public List<GameObject> listPlayer;
    public List<Sprite> Avatar;
    public GameObject GameOver;
    /// <summary>
    /// This is the current index into listEnemy. Avatar is indexed by both the player choice and n,
    /// so it must cover both ranges.
    /// </summary>
    private int n = 0;
    public string package;

    void Awake()
    {
        // The listeners cast param to float, so hit events must be posted with a float HP value.
        this.RegisterListener(EventID.OnPlayerHit, (sender, param) => ChangeHPPlayer((float)param));
        this.RegisterListener(EventID.OnEnemyHit, (sender, param) => ChangeHPEnemy((float)param));
        this.RegisterListener(EventID.OnSpawnEnemy, (sender, param) => SpawnEnemy());
        this.RegisterListener(EventID.OnLose, (sender, param) => ShowLose());

        // This reads the index saved by the title scene, and GetInt returns 0 when the key is
        // absent.
        int player = PlayerPrefs.GetInt("Player");
        Instantiate(listPlayer[player], new Vector3(-3.5f,0,0), Quaternion.identity);
        avaPlayer.sprite = Avatar[player];
        GameObject enemy =  (GameObject)Instantiate(listEnemy[n], new Vector3(3.5f,0,0), Quaternion.identity);
        avaEnemy.sprite = Avatar[n];
        enemy.GetComponent<EnemyController>().timeRate = 0.7f;
    }

    void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel("StartGame");
		}
	}

    void ChangeHPPlayer(float hp)
    {
        // Full HP is taken as 200, so an hp of 100 fills the bar halfway (100 / 200 = 0.5).
        PlayerHP.fillAmount = hp / 200;
    }
    
    void ChangeHPEnemy(float hp)
    {
        EnemyHp.fillAmount = hp / 200;
    }

    public void OnMoveLeft()
    {
        ActionController.Instance.MoveLeft();
    }

    public void OnMoveRight()
    {
        ActionController.Instance.MoveRight();
    }

    public void OnUpKey()
    {
        ActionController.Instance.UpKeyMove();
    }

    public void OnJump()
    {
        ActionController.Instance.OnJump();
    }
    public void AttackG()
    {
        ActionController.Instance.skillG();
    }

    public void AttackH()
    {
        ActionController.Instance.skillH();
    }

	void SpawnEnemy(){
		// n increments first: with three prefabs, the third OnSpawnEnemy reaches n == 3 and takes
		// the win branch.
		n++;
	    if (n < listEnemy.Count)
	    {
	        GameObject enemy =  (GameObject)Instantiate(listEnemy[n], new Vector3(3, 0, 0), Quaternion.identity);
            ActionController.Instance.myEnemy = enemy.transform;
            // Cleared per spawn, as the last enemy's OnGameOver froze the player as well.
            ActionController.Instance.IsGameOver = false;
            EnemyHp.fillAmount = 1;
            avaEnemy.sprite = Avatar[n];
            // Enemies past index 2 keep whatever timeRate their prefab carries.
            if (n == 1){
	            enemy.GetComponent<EnemyController>().timeRate = 0.6f;
	        }else if (n == 2){
	            enemy.GetComponent<EnemyController>().timeRate = 0.5f;
	        }
	    }
	    else
	    {
	        if (Advertisement.isSupported && Advertisement.IsReady())
	        {
	            var options = new ShowOptions();
	            options.resultCallback = HandleShowResult;
	            Advertisement.Show("video", options);
	        }
	        else
	        {
	            GameOver.SetActive(true);
                GameOver.GetComponent<Animator>().Play("Win");
	        }
	    }
	}

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Every ad outcome leads to the same win screen.
            case ShowResult.Finished:
            case ShowResult.Skipped:
            case ShowResult.Failed:
                GameOver.SetActive(true);
                GameOver.GetComponent<Animator>().Play("Win");
                break;
        }
    }

    void ShowLose()
    {
        GameOver.SetActive(true);
        GameOver.GetComponent<Animator>().Play("Lose");
    }

	public void Replay(){
		Application.LoadLevel("GamePlay");
	}

	public void BackToMenu(){
		Application.LoadLevel("StartGame");
	}

	public void Rate(){
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + package);
    }
}
