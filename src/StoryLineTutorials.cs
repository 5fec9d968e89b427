/*
 * The storyline tutorials, one TutorialController subclass per phase, plus a static table mapping
 * each StoryLine value to its tutorial type. MapView.EnableTutorials attaches the tutorial for the
 * current phase by type name. Each tutorial shows messages, points at an object and limits touches
 * to it, then moves StoryLinePhase on. It does this either by assigning a phase or by incrementing
 * it, and incrementing depends on the enum's declaration order. Several tutorials end by loading a
 * scene, so the next map load picks up the new phase.
 */
using UnityEngine;
using System.Collections;
using System;

public class InnIntroTutorial : TutorialController
{
    protected override void InitTutorial()
    {
        DeclarePhases(Phase1);
    }

    IEnumerator Phase1()
    {
        ShowMultiMessage(new string[]
        {
            Strings.Get("Storyline.InnIntro.1"),
            Strings.Get("Storyline.InnIntro.2")
        },
        () =>
        {
			// Setting InnMap and reloading the map scene makes the next map Start attach
			// InnMapTutorial.
			Singleton<GameEngine>.Instance.StoryLinePhase = StoryLine.InnMap;
            Singleton<SoundManager>.Instance.PlayLevelCompleteSound();
            Singleton<SceneManager>.Instance.Load("MapScene");
        });

        yield break;
    }
}

public class InnMapFinalTutorial : TutorialController
{
    protected override void InitTutorial()
    {
        DeclarePhases(Phase1, Phase2);
    }

    IEnumerator Phase1()
    {
        ShowMultiMessage(new string[]
        {
                Strings.Get("Storyline.InnMapFinal.1"),
                Strings.Get("Storyline.InnMapFinal.2")
        },
        () =>
        {
            // Sets NewLocation and loads level scene 14 directly instead of returning to the map;
            // Phase2 does nothing.
            Singleton<GameEngine>.Instance.StoryLinePhase = StoryLine.NewLocation;
            Singleton<SceneManager>.Instance.Load("Stage14Scene");
        }, true, true, 1f);

        yield break;
    }

    IEnumerator Phase2()
    {
        yield break;
    }
}

public class InnMapTutorial : TutorialController
{
	private MapView mapView;
	private GameObject inn;
	private GameObject playBtn;

    protected override void InitTutorial()
    {
		DeclarePhases(Phase1, Phase2);

		mapView = BaseView as MapView;
		// Both objects are found by fixed hierarchy paths, so renaming any object on those paths
		// breaks the lookup.
		inn = GameObject.Find ("Map/HomeTown/Mini Games House");
		playBtn = mapView.MiniGamesPopup.transform.Find ("Content/StackCardsPreview/PlayBtn/ReadyState").gameObject;
    }

    IEnumerator Phase1()
    {
		ShowMessage (Strings.Get ("Storyline.InnMap.1"), false, true, 1f);
		SetTouchableObject (inn);
		ShowPointer (1.8f, -1.75f);

		// Polls every 0.1 s until the mini-games popup is active, meaning the player has tapped
		// the inn.
		while (!mapView.MiniGamesPopup.gameObject.activeSelf)
		{
			yield return new WaitForSeconds (0.1f);
		}

		NextTutorialPhase ();
    }

    IEnumerator Phase2()
    {
		ShowMessage (Strings.Get ("Storyline.InnMap.2"));
		SetTouchableObject (playBtn);
		ShowPointer (1f, 1.42f);

        yield break;
    }
}

public class IntroTutorial : TutorialController
{
	private MapView mapView;
	private GameObject firstLocation;

    protected override void InitTutorial()
    {
		DeclarePhases (Phase1, Phase2);

		mapView = BaseView as MapView;
		// The first location is found by the object name "Loc1".
		firstLocation = Array.Find (mapView.Locations, loc => loc.name.Equals ("Loc1")).gameObject;
		// Assigns Intro on init, so starting this tutorial from StartStorylineTutorial in any
		// phase sets the storyline back to Intro.
		Singleton<GameEngine>.Instance.StoryLinePhase = StoryLine.Intro;
    }

    IEnumerator Phase1()
    {
		yield return new WaitForSeconds (1.5f);

        ShowMultiMessage(new string[]
        {
                Strings.Get("Storyline.Intro.1"),
                Strings.Get("Storyline.Intro.2"),
                Strings.Get("Storyline.Intro.3")
        },
        () =>
        {
            ShowPointer(1.4f, 1.7f);
			SetTouchableObject (firstLocation);
        }, false);

		// Waits until the location popup opens before moving to the door step.
		while (!mapView.LocationPopup.gameObject.activeSelf)
		{
			yield return new WaitForSeconds (0.05f);
		}

		NextTutorialPhase();
    }

    IEnumerator Phase2()
    {
		ShowMessage (Strings.Get ("Storyline.Intro.4"));
		ShowPointer (-1.3f, -3f);

		var doors = FindObjectsOfType<LevelDoor>();
		foreach (var door in doors)
		{
			// Only the door with LevelNumber 1 becomes touchable; if there is no such door, no
			// object is set.
			if(door.LevelNumber == 1) {
				SetTouchableObject(door.gameObject);
				break;
			}
		}

		// The phase advances to WheelIntro as soon as Phase2 starts, before the player enters
		// level 1.
		Singleton<GameEngine>.Instance.StoryLinePhase = StoryLine.WheelIntro;

        yield break;
    }
}

public class LastLevelTutorial : TutorialController
{
    protected override void InitTutorial()
    {
        DeclarePhases(Phase1);
    }

    IEnumerator Phase1()
    {
        ShowMultiMessage(new string[]
        {
                Strings.Get("Storyline.LastLevel.1"),
                Strings.Get("Storyline.LastLevel.2")
        },
        () =>
        {
            // Advances one phase and ends without loading a scene.
            Singleton<GameEngine>.Instance.StoryLinePhase++;
            EndTutorial();
        });

        yield break;
    }
}

public class NewLocationTutorial : TutorialController
{
    private MapView mapView;
    private GameObject secondLocation;

    protected override void InitTutorial()
    {
        DeclarePhases(Phase1, Phase2);

        mapView = BaseView as MapView;
        // The second location is found by the object name "Loc2".
        secondLocation = Array.Find(mapView.Locations, loc => loc.name.Equals("Loc2")).gameObject;
    }

    IEnumerator Phase1()
    {
        ShowMessage(Strings.Get("Storyline.NewLocation.1"), false, true, -2.2f);
        ShowPointer(-1.2f, 0f);
        SetTouchableObject(secondLocation);

        // Waits for the locked-location popup, meaning the player has tapped the locked second
        // location, then advances one phase and ends.
        while (!mapView.LockedLocationPopUp.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.05f);
        }

        Singleton<GameEngine>.Instance.StoryLinePhase++;
        EndTutorial();
    }

    IEnumerator Phase2()
    {
        // Advances one phase, plays the completion sound and reloads the map.
        Singleton<GameEngine>.Instance.StoryLinePhase++;

        Singleton<SoundManager>.Instance.PlayLevelCompleteSound();
        Singleton<SceneManager>.Instance.Load("MapScene");

        yield break;
    }
}

public class StoryLineTutorials : MonoBehaviour
{
    /// <summary>
    /// Every phase that EnableTutorials passes in has an entry in this table.
    /// </summary>
    static System.Collections.Generic.Dictionary<StoryLine, Type> storyLineTutorials = new System.Collections.Generic.Dictionary<StoryLine, Type>()
        {
            { StoryLine.Intro,		typeof(IntroTutorial) },
			{ StoryLine.WheelIntro, typeof(WheelIntroTutorial)},
			{ StoryLine.WheelMap,	typeof(WheelMapTutorial) },
			{ StoryLine.WheelInner, typeof(WheelInnerTutorial) },
			{ StoryLine.WheelMapFinal,	typeof(WheelMapFinalTutorial) },
			{ StoryLine.InnIntro, typeof(InnIntroTutorial) },
			{ StoryLine.InnMap, typeof(InnMapTutorial) },
			{ StoryLine.InnMapFinal, typeof(InnMapFinalTutorial) },
            { StoryLine.NewLocation, typeof(NewLocationTutorial) },
            { StoryLine.LastLevel,  typeof(LastLevelTutorial) },
        };

    public static void AttachTutorial(GameObject go, StoryLine phase)
    {
        var type = storyLineTutorials[phase];

        if (type != null)
        {
            // Adds the component through the string overload, using the type's class name.
            go.AddComponent(type.Name);
        }
    }

    public static bool IsStorylineTutorial(TutorialController tutorial)
    {
        // Matches the exact runtime type, so a subclass of a listed tutorial does not count.
        return System.Linq.Enumerable.Contains(storyLineTutorials.Values, tutorial.GetType());
    }
}
