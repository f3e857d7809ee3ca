/*
 * Draws the main menu with immediate-mode GUI on every OnGUI call and switches between three pages
 * stored in page: 0 for the main buttons, 1 for the list of saved levels and 2 for the credits
 * text. Awake copies UniSaveCode into the static unisc, which LevelManager and the level list
 * read. The inspector flags decide which buttons page 0 shows, and each shown button takes the
 * next 75-pixel slot below Play.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public GUISkin guiSkin;

    public bool EnableSaves, EnableLevelChoice,  EnableCredits;
    public string Credits;
    public bool EnableLines;

    /// <summary>
    /// Prefix for the save keys. Load reads the scene name stored under this key, and the level
    /// list reads this key with _lvls appended.
    /// </summary>
    public string UniSaveCode = "APK3D_1";


    private int page;
    private Vector2 scrollPosition;

    public static string unisc;


    /// <summary>
    /// Awake runs before this object's first OnGUI, so unisc is set by the time page 1 builds its
    /// key.
    /// </summary>
    void Awake()
    {
        unisc = UniSaveCode;
    }


	void OnGUI () {
        GUI.skin = guiSkin;
        GUI.Label(new Rect(Screen.width / 2 - 130, Screen.height / 4 - 100, 400, 100),"Main Menu", "MainMenu");

        if (page == 0) // first part
        {
            // Loads the scene that follows the current one in build order.
            if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f - 30, Screen.width / 3, 100),"Play", "MButton"))
            {
                Application.LoadLevel(Application.loadedLevel + 1);
            }


            // Buttons sit at +45, +120, +195 and +270 from Screen.height / 2.5, and each disabled
            // option moves the later ones up a slot. Example: with saves on, level choice off and
            // credits on, Credits lands at +120 and Exit at +195.
            if (EnableSaves)
            {

                if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 45, Screen.width / 3, 100), "Load", "MButton"))
                {

                    // Opens the scene named under UniSaveCode in PlayerPrefs, or the scene Level 1
                    // when nothing is stored.
                    Application.LoadLevel(PlayerPrefs.GetString(UniSaveCode, "Level 1"));
                }

                if (EnableLevelChoice)
                {
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Choose Level", "MButton"))
                    {
                        page = 1;
                    }
                    if (EnableCredits)
                    {
                        if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 195, Screen.width / 3, 100), "Credits", "MButton"))
                        {
                            page = 2;
                        }
                        if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 270, Screen.width / 3, 100),"Exit","MButton"))
                        {
                            Application.Quit();
                        }
                    }
                    else if (GUI.Button(new Rect(Screen.width / 3, Screen.height/2.5f + 195, Screen.width / 3, 100), "Exit", "MButton"))
                    {
                        Application.Quit();
                    }

                }
                else if (EnableCredits)
                {
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Credits", "MButton"))
                    {
                        page = 2;
                    }
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 195, Screen.width / 3, 100), "Exit", "MButton"))
                    {
                        Application.Quit();
                    }
                }
                else if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Exit", "MButton"))
                {
                    Application.Quit();
                }

            }
            else
            {
                if (EnableLevelChoice)
                {
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height/2.5f + 45, Screen.width / 3, 100), "Choose Level","MButton"))
                    {
                        page = 1;
                    }

                    if (EnableCredits)
                    {
                        if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Credits", "MButton"))
                        {
                            page = 2;
                        }
                        if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 195, Screen.width / 3, 100), "Exit", "MButton"))
                        {
                            Application.Quit();
                        }
                    }
                    else if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Exit", "MButton"))
                    {
                        Application.Quit();
                    }
                }
                else if (EnableCredits)
                {
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 45, Screen.width / 3, 100), "Credits", "MButton"))
                    {
                        page = 2;
                    }
                    if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 120, Screen.width / 3, 100), "Exit", "MButton"))
                    {
                        Application.Quit();
                    }
                }
                else if (GUI.Button(new Rect(Screen.width / 3, Screen.height / 2.5f + 45, Screen.width / 3, 100), "Exit", "MButton"))
                {
                    Application.Quit();
                }

            }

        }


        // Level Choice

        else if (page == 1)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height/2.5f - 30, Screen.width / 3, Screen.height/2));
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width / 3), GUILayout.Height(Screen.height/ 2 - 100));

            // The saved list is one string of scene names separated by semicolons. Empty pieces,
            // such as the one after a trailing semicolon, get no button, and an empty or missing
            // key shows only Return.
            string levels = PlayerPrefs.GetString(unisc + "_lvls", string.Empty);
            if (levels.Length > 0)
            {
                string[] arr = levels.Split(';');
                foreach (string lvl in arr)
                {
                    if (lvl != string.Empty)
                    {
                        if (GUILayout.Button(lvl, "MButton"))
                        {
                            Application.LoadLevel(lvl);
                        }

                    }
                }
            }

            GUILayout.EndScrollView();
            if (GUILayout.Button("Return", "MButton"))
            {
                page = 0;
            }
            GUILayout.EndArea();
        }

        else if (page == 2)
        {
            GUILayout.BeginArea(new Rect(Screen.width / 3, Screen.height / 2.5f - 30, Screen.width / 3, Screen.height / 2));
            if (EnableLines)
            {
                // With EnableLines, each $ becomes a line break and every piece is followed by a
                // newline. For example, A$B shows A and B on two lines, followed by an empty line.
                string[] words = Credits.Split('$');
                string res = string.Empty;
                foreach (string word in words) res = res + word + "\n";
                GUILayout.TextArea(res);
            }
            else GUILayout.TextArea(Credits);
            if (GUILayout.Button("Return", "MButton"))
            {
                page = 0;
            }
            GUILayout.EndArea();
        }
    }
}
