/*
 * Adds a cheat GUI button for each non-null savegame asset. Clicking one stores its bytes for the
 * profile to load on restart, destroys every GameObject found and reloads scene 0.
 */
using System.Collections.Generic;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Cursor = TordeRel.CheatGui.Cursor;

public class CheatSavegames : InitializationBehaviour
{
    [SerializeField]
    private List<TextAsset> savegames = new List<TextAsset>();

    [CheatGuiCustomContent]
    Cursor DrawSavegameButtons(Cursor cursor, bool isRenderingPass)
    {
        for (int i = 0; i < savegames.Count; i++)
        {
            TextAsset savegame = savegames[i];
            if (savegame != null)
            {
                // Space is allocated on every pass, not only the rendering one, so the layout is
                // the same in each pass. Null entries take no space.
                Rect rect = cursor.Allocate(CheatGui.lineHeight);
                if (isRenderingPass && GUI.Button(rect, savegame.name, CheatGui.buttonStyle))
                {
                    Profile.profileToLoadOnRestart = savegame.bytes;
                    Restart();
                }
                cursor.Allocate(5.0f);
            }
        }
        return cursor;
    }

    void Restart()
    {
        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objects.Length; i++)
        {
            Destroy(objects[i]);
        }
        SceneManager.LoadScene(0);
    }
}
