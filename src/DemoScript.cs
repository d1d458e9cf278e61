/*
 * Initializes one shared SDK core on first Start, quits on Escape, and loads GamePlay on click.
 */
using UnityEngine;
using UnityEngine.UI;
using SDK.Api;



public class DemoScript : MonoBehaviour
{
    private static int count;

    static SDK.Api.Core core = null;


    void Start()
    {
        // Static count survives scene reloads, so later instances skip re-creating the core.
        if(count == 0)
        {
            core = new SDK.Api.Core();
            core.init();
            count++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        
    }
    public void gamePlayOnclick()
    {
        Application.LoadLevel("GamePlay");
    }
}
