/*
 * Game-over panel. On enable it shows the run's coins, distance and score from buttoncontrol.self.
 * Each navigation button calls buttoncontrol.self, then Reset.
 */
using UnityEngine;

public class FailPanel : MonoBehaviour {

    public UILabel coinLabel;
    public UILabel distanceLabel;
    public UILabel scoreLabel;

    void RunAgain()
    {
        buttoncontrol.self.runAgain();
        Reset();
    }

    void ClickGameCenter()
    {
       
    }

    void MainMenu()
    {
        buttoncontrol.self.ShowMainMenu();
        Reset();
    }
    void ShowStore()
    {
        buttoncontrol.self.ShowStore();
        Reset();
    }
	
	void ShareResult()
	{
        
	}

    /// <summary>
    /// Every navigation path ends here, so InitGame runs after the screen change is requested.
    /// </summary>
    void Reset()
    {
        buttoncontrol.self.InitGame();
    }

    void OnEnable()
    {
        UpdateValue();
    }

    void UpdateValue()
    {
        coinLabel.text = string.Empty + buttoncontrol.self.CurCoin;
        distanceLabel.text = string.Empty + buttoncontrol.self.CurDistance;
        scoreLabel.text = string.Empty + buttoncontrol.self.CurScore;
    }
}
