/*
 * Base behaviour for a level's inventory panel: on Awake it lets subclasses fill the level number
 * text, then creates a pause popup from a prefab, which the pause button later shows.
 */
using UnityEngine;

public abstract class AbstractInventory : MonoBehaviour
{
    public PausePopupScript PausePopup { get; private set; }
    public TypogenicText LevelNumberText;

    protected virtual void Awake()
    {
        SetLevelNumberText();
        PausePopup = ((GameObject) Instantiate(Resources.Load("Prefabs/PausePopup"))).GetComponent<PausePopupScript>();
    }

    public void OnPauseClick()
    {
        Singleton<SoundManager>.Instance.PopupOpen.Play();
        PausePopup.Show();
    }

    public virtual void OnRestartClick()
    {
        // Restart reloads the current scene by its index, which resets all scene state.
        Application.LoadLevel(Application.loadedLevel);
    }

    protected virtual void SetLevelNumberText()
    {
    }
}
