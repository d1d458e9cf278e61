// The host's part: builds the objects each scene's scripts look up (no .unity files), runs frames, and
// turns typed lines "[frames] token..." into key presses and button clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame: 50 frames make one second.
    /// </summary>
    public const float Step = 0.02f;

    public static MonoBehaviour target;
    static StartGame menu;
    static UIController ui;

    public static void Main(string[] args)
    {
        Register();
        // With no argument the menu scene loads.
        PlayerLoop.Load(args.Length > 0 ? args[0] : "StartGame");
        Show();
        string line;
        // Stops at end of input too; the state prints after every line.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null) {
            Play(line);
            Show();
        }
    }

    public static void Register()
    {
        PlayerLoop.Register("StartGame", () => {
            menu = new GameObject("Menu").AddComponent<StartGame>();
            menu.logo = new GameObject("logo");
            menu.selectCharacter = new GameObject("selectCharacter");
            menu.selectCharacter.SetActive(false);
            menu.package = "com.example.fighter";
            target = menu;
        });
        PlayerLoop.Register("GamePlay", () => {
            GameObject ground = new GameObject("Ground");
            ground.layer = 8;
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<Collider2D>().size = new Vector2(40, 1);
            ui = new GameObject("UI").AddComponent<UIController>();
            ui.PlayerHP = new GameObject("PlayerHP").AddComponent<Image>();
            ui.EnemyHp = new GameObject("EnemyHp").AddComponent<Image>();
            ui.avaPlayer = new GameObject("avaPlayer").AddComponent<Image>();
            ui.avaEnemy = new GameObject("avaEnemy").AddComponent<Image>();
            ui.GameOver = new GameObject("GameOver");
            ui.GameOver.AddComponent<Animator>();
            // Hidden until the match ends; the tests expect it shown with Win or Lose.
            ui.GameOver.SetActive(false);
            ui.Avatar = Enumerable.Range(0, 3).Select(i => new Sprite { name = "portrait" + i }).ToList();
            // The damage goes with every attack clip's pushDame: 40 and 50 for the players, 20 for
            // each enemy.
            ui.listPlayer = new List<GameObject> { Fighter<ActionController>("Fighter0", "Player", 40), Fighter<ActionController>("Fighter1", "Player", 50) };
            ui.listEnemy = Enumerable.Range(0, 3).Select(i => Fighter<EnemyController>("Enemy" + i, "Enemy", 20)).ToList();
            ui.package = "com.example.fighter";
            target = ui;
        });
        PlayerLoop.Register("Demo", () => {
            target = new GameObject("Demo").AddComponent<DemoScript>();
        });
    }

    // Animator and Rigidbody2D on the root, child 0 the visual, child 1 the ground check below the feet.
    static GameObject Fighter<T>(string name, string tag, float damage) where T : CommonCharacter, new()
    {
        GameObject fighter = new GameObject(name);
        fighter.tag = tag;
        fighter.AddComponent<Rigidbody2D>();
        Animator anim = fighter.AddComponent<Animator>();
        foreach (string attack in new[] { "skillG", "skillH", "backG", "frontG", "backH", "frontH" }) {
            anim.events[attack] = new AnimationEvent { functionName = "pushDame", floatParameter = damage };
        }
        anim.events["Dead"] = new AnimationEvent { functionName = "SpawnEnemy" };
        fighter.AddComponent<T>();
        // Child order matters: GetChild(0) must be the visual, read by Show and the tests.
        new GameObject("visual").transform.parent = fighter.transform;
        GameObject check = new GameObject("checkGround");
        check.transform.parent = fighter.transform;
        check.transform.localPosition = new Vector3(0, -0.1f, 0);
        return PlayerLoop.Template(fighter);
    }

    // A number is the count of frames, a KeyCode is held through them, anything else is a click: Method or Method:int.
    public static void Play(string line)
    {
        int frames = 1;
        List<KeyCode> keys = new List<KeyCode>();
        // Clicks run at once, in order, before any frame; keys and the count hold for the whole
        // line, and the last number wins.
        foreach (string token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            KeyCode key;
            if (token.All(char.IsDigit)) {
                // Very long digit strings overflow int.Parse and throw.
                frames = int.Parse(token);
            } else if (Enum.TryParse(token, out key)) {
                keys.Add(key);
            } else {
                string[] click = token.Split(':');
                // Only public methods are found; an overloaded name throws.
                System.Reflection.MethodInfo button = target.GetType().GetMethod(click[0]);
                if (button == null) {
                    Console.WriteLine("no button " + click[0] + " on " + target.GetType().Name);
                } else {
                    // A method that takes a parameter but comes without ":n" throws.
                    button.Invoke(target, click.Length > 1 ? new object[] { int.Parse(click[1]) } : null);
                }
            }
        }
        for (int i = 0; i < frames; i++) {
            PlayerLoop.Frame(Step, i == 0, keys.ToArray());
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + PlayerLoop.scene);
        if (PlayerLoop.scene == "StartGame") {
            Console.WriteLine("  logo " + Shown(menu.logo) + ", character choice " + Shown(menu.selectCharacter));
        } else if (PlayerLoop.scene == "GamePlay") {
            ShowFighter("player", GameObject.FindGameObjectWithTag("Player"));
            ShowFighter("enemy", GameObject.FindGameObjectWithTag("Enemy"));
            Console.WriteLine("  bars player {0:0.00} enemy {1:0.00}, portraits player {2} enemy {3}", ui.PlayerHP.fillAmount, ui.EnemyHp.fillAmount, ui.avaPlayer.sprite.name, ui.avaEnemy.sprite.name);
            Console.WriteLine("  GameOver " + Shown(ui.GameOver) + " " + ui.GameOver.GetComponent<Animator>().state);
        }
    }

    static void ShowFighter(string who, GameObject fighter)
    {
        if (fighter == null) {
            Console.WriteLine("  " + who + " none");
            return;
        }
        CommonCharacter c = fighter.GetComponent<CommonCharacter>();
        // The sign of the visual's x scale shows facing; the tests expect -1 after walking right.
        Console.WriteLine("  {0} {1} x {2:0.00} y {3:0.00} visual scale {4} hp {5} anim {6}", who, fighter.name, c.myTranform.position.x, c.myTranform.position.y, fighter.transform.GetChild(0).localScale.x, c.myHP, c.myAnim);
    }

    static string Shown(GameObject panel)
    {
        return panel.activeInHierarchy ? "shown" : "hidden";
    }
}
