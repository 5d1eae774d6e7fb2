using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the breakout score and shows it, and adds the coins won to the saved coins. Block and
/// EmitParticlesOnHit share the hit chain through the static is_touched and touch_count.
/// </summary>
public class GameBreakManager : MonoBehaviour {

    public static GameBreakManager instance;

    /// <summary>
    /// True once a block was hit since the chain was last reset.
    /// </summary>
    public static bool is_touched;
    /// <summary>
    /// Blocks hit along the current chain.
    /// </summary>
    public static int touch_count;

    public Text ScoreText;
    public Text CoinText;

    public int Score;

    void Awake() {
        instance = this;
        // A new round starts with no hit chain.
        is_touched = false;
        touch_count = 0;
    }

    void Start() {
        ShowScore();
        ShowCoins();
    }

    /// <summary>
    /// Adds n to the score and shows the new score.
    /// </summary>
    public void SetScore(int n) {
        Score += n;
        ShowScore();
    }

    /// <summary>
    /// Adds n coins to the saved coins and shows the new balance.
    /// </summary>
    public void SetCoin(int n) {
        PlayerPrefsKey.AddGameCoins(n);
        ShowCoins();
    }

    void ShowScore() {
        if (ScoreText != null) {
            ScoreText.text = Score.ToString();
        }
    }

    void ShowCoins() {
        if (CoinText != null) {
            CoinText.text = PlayerPrefsKey.GetGameCoins().ToString();
        }
    }
}
