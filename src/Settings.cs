using UnityEngine;

public class Settings : MonoBehaviour { 

    public GameObject govde;
    private bool isOpen = true;
    public UIManager ui;

    public void tik()
    {
        
        // Relies on isOpen matching govde, which only kapat and ac keep in step.
        if(isOpen)
            kapat();
        else ac();
    }

    public void newGame()
    {
        kapat();
        ui.newGame();

    }

    public void restart()
    {
        kapat();
        ui.restart();
    }

    private void kapat()
    {
        isOpen = false;
        govde.SetActive(false);

    }

    private void ac()
    {
        isOpen = true;
        govde.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Forces the closed state at startup, whatever isOpen's initial true or govde's active
        // state in the scene.
        kapat();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
