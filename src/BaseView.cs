using UnityEngine;

/// <summary>
/// The script on a scene's main camera. The screen shows a 4.8 by 8 world area; the back key calls
/// OnBackBtnClick, except while a tutorial runs.
/// </summary>
public class BaseView : MonoBehaviour
{
    public const float CameraWidth = 4.8f;
    public const float CameraHeight = 8f;
    public const float OrthographicSize = CameraHeight / 2;

    protected GameEngine gameEngine;

    protected virtual void Start()
    {
        gameEngine = Singleton<GameEngine>.Instance;
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TutorialController tutorial = GetComponent<TutorialController>();
            if (tutorial == null || tutorial.IsComplete)
            {
                OnBackBtnClick();
            }
        }
    }

    protected virtual void OnBackBtnClick()
    {
    }
}
