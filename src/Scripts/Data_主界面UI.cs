/*
 * Handles the main menu. Each frame Update shows the endless-mode best wave and disables the
 * continue button when no endless save flag is set. Button handlers write the chosen level name to
 * the PlayerPrefs key 关卡 and then load a scene. The endless handlers also set wave counters and
 * map the next wave number to a level name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Data_主界面UI : MonoBehaviour
{
    public Text 无尽最高波数;

    public Button 无尽_UI_继续游戏;
    public Button 无尽_UI_新游戏;

    void Start ()
    {		
	}

	void Update ()
    {
        if (无尽最高波数!=null)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so before any endless run this shows
            // 0 waves.
            无尽最高波数.text = "历史最高： " + PlayerPrefs.GetInt("无尽_最大波数").ToString() + " 波";
        }

        if (无尽_UI_继续游戏!=null)
        {
            // The button is only ever disabled here and never re-enabled.
            if (PlayerPrefs.GetInt("无尽存档", 0) == 0)
            {
                 无尽_UI_继续游戏.interactable = false;
            }
        }
    }

    public void 无尽新游戏()
    {
        // A new run sets the first-stage level directly, starts at wave 1 and resets the 无尽存档 and
        // 无尽存档_霸王蕉 flags.
        PlayerPrefs.SetString("关卡", "无尽_一阶段1");
        PlayerPrefs.SetInt("无尽_当前波数", 1);
        PlayerPrefs.SetInt("无尽存档_霸王蕉", 0);
        PlayerPrefs.SetInt("无尽存档", 0);
        SceneManager.LoadScene("场景_无尽_前院白天");
    }

    public void 无尽继续游戏()
    {
        // Continuing copies the saved wave into the current wave; 无尽下一波 then picks the level one
        // wave later, e.g. saved wave 5 gives x = 6 and loads 无尽_三阶段1.
        PlayerPrefs.SetInt("无尽_当前波数", PlayerPrefs.GetInt("无尽_存档波数"));
        无尽下一波();
    }

    public void 无尽下一波()
    {
        // The next wave is the stored current wave + 1 (2 when the key is missing); x itself is
        // not written back, only the level name is stored.
        int x = PlayerPrefs.GetInt("无尽_当前波数",1) + 1;

        // The ranges do not overlap, so exactly one branch sets 关卡: waves up to 2, then one level
        // each for 3 to 14, then ranges from 15 up. For example 45 gives 无尽_六阶段4, and 60 to 89 and
        // 100 and above return to 无尽_六阶段3.
        if (x <= 2)
        {
            PlayerPrefs.SetString("关卡", "无尽_一阶段1");
        }
        if (x == 3)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段1");
        }
        if (x == 4)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段2");
        }
        if (x == 5)
        {
            PlayerPrefs.SetString("关卡", "无尽_二阶段3");
        }
        if (x == 6)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段1");
        }
        if (x == 7)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段2");
        }
        if (x == 8)
        {
            PlayerPrefs.SetString("关卡", "无尽_三阶段3");
        }
        if (x == 9)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段1");
        }
        if (x == 10)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段2");
        }
        if (x == 11)
        {
            PlayerPrefs.SetString("关卡", "无尽_四阶段3");
        }
        if (x == 12)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段1");
        }
        if (x == 13)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段2");
        }
        if (x == 14)
        {
            PlayerPrefs.SetString("关卡", "无尽_五阶段3");
        }
        if (x >= 15 && x <= 19)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段1");
        }
        if (x >= 20 && x <= 24)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段2");
        }
        if (x >= 25 && x <= 39)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段3");
        }
        if (x >= 40 && x <= 59)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段4");
        }
        if (x >= 60 && x <= 89)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段3");
        }
        if (x >= 90 && x <= 99)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段4");
        }
        if (x >= 100)
        {
            PlayerPrefs.SetString("关卡", "无尽_六阶段3");
        }
        SceneManager.LoadScene("场景_无尽_前院白天");
    }

    /// <summary>
    /// Loads whichever scene name the button passes in, with no other setup.
    /// </summary>
    public void 切换场景(string S)
    {
        SceneManager.LoadScene(S);
    }

    /// <summary>
    /// Each 切换关卡 variant stores the given level name under 关卡 and loads the fixed scene for its
    /// setting.
    /// </summary>
    public void 切换关卡_前院白天(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_前院白天");
    }
    public void 切换关卡_前院黑夜(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_前院黑夜");
    }
    public void 切换关卡_后院白天(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_后院白天");
    }
    public void 切换关卡_郊外白天(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_郊外白天");
    }
    public void 切换关卡_郊外黑夜(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_郊外黑夜");
    }

    public void 切换关卡_郊外黑夜本末倒置(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_关卡_郊外黑夜本末倒置");
    }

    public void 切换关卡_挑战_黄金时间(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_挑战_黄金时间");
    }

    public void 切换关卡_挑战_病毒性扩散(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_挑战_病毒性扩散");
    }

    public void 切换关卡_挑战_蘑菇派对(string 关卡)
    {
        PlayerPrefs.SetString("关卡", 关卡);
        SceneManager.LoadScene("场景_挑战_蘑菇派对");
    }

    /// <summary>
    /// Application.Quit has no effect inside the Unity editor.
    /// </summary>
    public void 退出游戏()
    {
        Application.Quit();
    }
}
