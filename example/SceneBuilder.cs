using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the two scenes as the editor's scene files would hold them. Everything made here stands
/// for editor-made scene content (objects, components, Inspector-assigned references, art and
/// sounds as blank stand-ins); the game's own scripts do the rest.
/// </summary>
public static class SceneBuilder
{
	static readonly Assembly Game = typeof(GameRefs).Assembly;

	/// <summary>
	/// Array sizes the scripts index; every other array gets DefaultSize, which covers the three
	/// characters, the three upgrade buttons, the applause clips and the "different from the last"
	/// image and scream lists.
	/// </summary>
	const int DefaultSize = 3;
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		{ "PlanetsRefs.planets", Enum.GetValues(typeof(Planets)).Length },        // one per planet row
		{ "UIIconsData.perfectHitComboImg", GameConstants.maxNumberOfStreaks + 1 }, // indexed by the streak
		{ "UIIconsData.badges", 8 },                                                // every badge and goal id in metaData.txt
	};

	/// <summary>
	/// The editor's hierarchy where the scripts show or hide a group: child field, parent field.
	/// </summary>
	static readonly string[,] Hierarchy =
	{
		{ "GamePlayRefs.selectedText", "selectedState" }, { "GamePlayRefs.selectText", "selectState" },
		{ "GamePlayRefs.availableText", "timerState" }, { "GamePlayRefs.availableTimer", "timerState" },
		{ "GamePlayRefs.comingSoonText", "comingSoonState" },
		{ "GamePlayRefs.selectedState", "unLockedState" }, { "GamePlayRefs.selectState", "unLockedState" },
		{ "GamePlayRefs.timerState", "lockedState" }, { "GamePlayRefs.comingSoonState", "lockedState" },
		{ "GamePlayRefs.unLockedState", "characterSelection" }, { "GamePlayRefs.lockedState", "characterSelection" },
		{ "GamePlayRefs.leftButton", "characterSelection" }, { "GamePlayRefs.rightButton", "characterSelection" },
		{ "GamePlayRefs.badgeText", "badgeTransform" }, { "GamePlayRefs.badgeImage", "badgeTransform" },
		{ "GamePlayRefs.badgeBg", "badgeTransform" },
		{ "GamePlayRefs.highestDistanceSliderText", "highScoreBar" }, { "GamePlayRefs.highestDistanceSliderTextCopy", "highScoreBar" },
		{ "GamePlayRefs.fadedhighestDistanceSliderText", "fadedHighestScoreBar" },
		{ "GamePlayRefs.fadedhighestDistanceSliderTextCopy", "fadedHighestScoreBar" },
		{ "GamePlayRefs.goalSlider", "goalContainer" }, { "GamePlayRefs.goalImage", "goalContainer" },
		{ "GamePlayRefs.distanceToReach", "goalContainer" }, { "GamePlayRefs.levelText", "goalContainer" },
		{ "GamePlayRefs.currentMaxBar", "goalContainer" }, { "GamePlayRefs.highScoreBar", "goalContainer" },
		{ "GamePlayRefs.fadedHighestScoreBar", "goalContainer" },
		{ "GamePlayRefs.currentLineText", "currentLine" }, { "GamePlayRefs.bestLineText", "bestLine" },
		{ "GamePlayRefs.perfectHitImage", "perfectHitObj" },
		{ "MainMenuRefs.disabledUpgradeText", "disabledButton" }, { "MainMenuRefs.disabledCostText", "disabledButton" },
		{ "MainMenuRefs.upgradeText", "upgradeButtonObj" }, { "MainMenuRefs.costText", "upgradeButtonObj" },
		{ "MainMenuRefs.disabledButton", "upgradeButtonObj" },
		{ "MainMenuRefs.upgradeButtonObj", "upgradeButtonContainer" }, { "MainMenuRefs.maxText", "upgradeButtonContainer" },
		{ "MainMenuRefs.warningText", "warningBGImage" },
		{ "RewardRefs.doubleText", "doubleRewardContainer" }, { "RewardRefs.claimText", "doubleRewardContainer" },
		{ "RewardRefs.singleClaimText", "signleClaimContainer" },
	};

	/// <summary>
	/// Objects the editor's scene keeps hidden until a script shows them.
	/// </summary>
	static readonly HashSet<string> Hidden = new HashSet<string>
	{
		"GamePlayRefs.characterSelection", "GamePlayRefs.perfectHitObj", "GamePlayRefs.fireHitObj",
		"GamePlayRefs.highscoreImg", "GamePlayRefs.settingsOutline", "GamePlayRefs.flashImg",
		"GamePlayRefs.fadedHighestScoreBar",
		"TosserRefs.trampolineTorn", "TosserRefs.fallingOnFloorPlayerAnimation", "PlanetsRefs.shootingStar",
		"MainMenuRefs.warningBGImage", "MainMenuRefs.TutorialBG", "MainMenuRefs.TutorialHand",
	};

	static GameObject prefabs;
	static Camera mainCamera;
	static Animator cameraAnimator;

	/// <summary>
	/// Registered as EngineHost.SceneBuilder: scene 0 is the game, scene 1 the tosser prototype.
	/// </summary>
	public static void Build(int index)
	{
		if (index == 1)
		{
			// The prototype scene: one object with TosserController and what its fields name.
			Fill(new GameObject("Tosser").AddComponent<TosserController>());
			return;
		}

		// Prefabs are project assets, not scene objects: kept under a hidden root so they never run.
		prefabs = new GameObject("(prefabs)");
		prefabs.SetActive(false);

		// The main camera, shared by the gameplay and planet refs; its Animator runs the loading
		// camera move, whose state carries AnimationBehaviour.
		GameObject cameraObject = new GameObject("Main Camera");
		mainCamera = cameraObject.AddComponent<Camera>();
		mainCamera.fieldOfView = 60f;
		cameraAnimator = cameraObject.AddComponent<Animator>();
		cameraAnimator.AddBehaviour(ScriptableObject.CreateInstance<AnimationBehaviour>());

		GameRefs gameRefs = new GameObject("GameRefs").AddComponent<GameRefs>();
		Fill(gameRefs);
		gameRefs.soundRefs.bgMusicAudioSource.loop = true;

		// Each view object carries its view's refs and starts hidden; the views open it.
		ViewRefs views = gameRefs.viewRefs;
		AddView(views.mainMenu, typeof(MainMenuRefs));
		AddView(views.settings, typeof(SettingsRefs));
		// The settings panel is part of the HUD menu: shown with its outline when the menu slides to it.
		views.settings.transform.SetParent(gameRefs.gamePlayRefs.settingsOutline.transform, false);
		views.settings.SetActive(true);
		AddView(views.pause, typeof(GamePauseRefs));
		AddView(views.reward, typeof(RewardRefs));
		AddView(views.rateUs, typeof(RateUsRefs));
		AddView(views.confirmationDialog, typeof(ConfirmationDialogRefs));

		Fill(new GameObject("UIIconsData").AddComponent<UIIconsData>());

		// The canvas's button handlers and the tap input.
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<InputController>();
		canvas.AddComponent<MainMenuEventHandler>();
		canvas.AddComponent<GamePlayEventHandler>();
		canvas.AddComponent<GamePauseEventHandler>();
		canvas.AddComponent<RewardEventHandler>();
		canvas.AddComponent<RateUsEventHandler>();

		// GameController, GamePlayController, SoundController and ThirdPartyController hold no
		// Inspector values: Singleton makes them on first use, and they reach the scene through GameRefs.
		new GameObject("ApplicationController").AddComponent<ApplicationController>();
	}

	static void AddView(GameObject view, Type refsType)
	{
		Fill(view.AddComponent(refsType));
		view.SetActive(false);
	}

	/// <summary>
	/// Fills every public field the game's class declares, as the Inspector would: each reference
	/// gets a child object named after the field.
	/// </summary>
	static void Fill(Component owner)
	{
		Type type = owner.GetType();
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.DeclaringType.Assembly != Game)
				continue;
			string key = type.Name + "." + field.Name;
			Type fieldType = field.FieldType;
			if (fieldType.IsArray)
			{
				int size;
				if (!Sizes.TryGetValue(key, out size))
					size = DefaultSize;
				Array array = Array.CreateInstance(fieldType.GetElementType(), size);
				for (int i = 0; i < size; i++)
				{
					object element = Make(owner, field, i, field.Name + "[" + i + "]", fieldType.GetElementType());
					if (element != null)
						array.SetValue(element, i);
				}
				field.SetValue(owner, array);
			}
			else
			{
				object value = Make(owner, field, -1, field.Name, fieldType);
				if (value != null)
					field.SetValue(owner, value);
			}
		}
		for (int i = 0; i < Hierarchy.GetLength(0); i++)
		{
			string[] child = Hierarchy[i, 0].Split('.');
			if (child[0] == type.Name)
				ObjectOf(type.GetField(child[1]).GetValue(owner)).transform.SetParent(ObjectOf(type.GetField(Hierarchy[i, 1]).GetValue(owner)).transform, false);
		}
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (Hidden.Contains(type.Name + "." + field.Name))
				foreach (object value in field.GetValue(owner) is Array array ? array : new[] { field.GetValue(owner) })
					ObjectOf(value).SetActive(false);
		}
	}

	static GameObject ObjectOf(object value)
	{
		return value as GameObject ?? ((Component)value).gameObject;
	}

	static object Make(Component owner, FieldInfo field, int index, string name, Type type)
	{
		switch (owner.GetType().Name + "." + field.Name)
		{
			case "GamePlayRefs.cam":
			case "PlanetsRefs.cam":
				return mainCamera;
			case "GamePlayRefs.camAnimator":
			case "LoadingRefs.cameraAnimation":
				return cameraAnimator;
			case "TosserRefs.ragdollCharacter":
				// A prefab the game instantiates under the buddy at game over.
				GameObject ragdoll = Child(prefabs, "Ragdoll" + (index + 1));
				Fill(ragdoll.AddComponent<RagDollController>());
				return ragdoll;
			case "TosserRefs.characters":
				GameObject character = Child(owner.gameObject, name);
				if (index == 2)
				{
					// The third character idles through legacy animation clips.
					Animation idle = character.AddComponent<Animation>();
					idle.AddClip(new AnimationClip { name = "Idle", length = 2f }, "Idle");
					idle.AddClip(new AnimationClip { name = "Wave", length = 2f }, "Wave");
				}
				return character;
			case "TosserRefs.charactorAnimationController":
				TosserRefs tosser = (TosserRefs)owner;
				return tosser.characters[index].AddComponent<Animator>();
			case "TosserRefs.fallingOnFloorPlayerAnimation":
				// The floor-fall player: its default clip ends with the event that ends the round.
				GameObject fallen = Child(owner.gameObject, "fallingOnFloorPlayer[" + index + "]");
				fallen.AddComponent<CharacterAnimtaionComplete>();
				AnimationClip fall = new AnimationClip { name = "BoyFallingOnFloorStill", length = 3f };
				fall.AddEvent(new AnimationEvent { functionName = "GameOverAnimationComplete", time = 3f });
				Animation fallAnimation = fallen.AddComponent<Animation>();
				fallAnimation.clip = fall;
				return fallAnimation;
			case "TosserRefs.fallingOnFloorPlayer":
				return ((TosserRefs)owner).fallingOnFloorPlayerAnimation[index].gameObject;
		}
		if (type == typeof(GameObject))
			return Child(owner.gameObject, name);
		if (type == typeof(Transform))
			return Child(owner.gameObject, name).transform;
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component component = Child(owner.gameObject, name).AddComponent(type);
			if (type.Assembly == Game)
				Fill(component);
			if (component is Animation animation)
				animation.clip = new AnimationClip { name = name, length = 1f };
			return component;
		}
		if (type == typeof(Sprite))
			return new Sprite { name = name };
		if (type == typeof(AudioClip))
			return new AudioClip { name = name };
		if (type == typeof(AnimationCurve))
			return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
		return null;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
