/*
 * Loads the scene with the given build index, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class LevelSelectMenu : MonoBehaviour
{
    public void LoadLevel(int LevelNumb)
    {
        SceneManager.LoadScene(LevelNumb);
    }
}
