/*
 * Holds public scene references that gameplay, HUD, settings and character-selection code read and
 * toggle; apart from the auto-play flag, it has no behaviour of its own. The fields are grouped by
 * area: HUD and distance markers, the goal slider, the menu settings toggles, in-game hit
 * feedback, and the character-selection panel with its state objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayRefs : MonoBehaviour {

  public GameObject uiContainer;
  public Camera cam;
  public Animator camAnimator;
  public Image flashImg;

  public ParticleSystem airEffectUp;

  public ParticleSystem airEffectDown;

  public SpriteRenderer headAir;

  public SpriteRenderer footAir;

  public Text currentDistanceText;

  public Transform currentLine;
  public Transform bestLine;

  public Text badgeText;

  public Image badgeImage;
  public Image badgeBg;

  public Transform badgeTransform;

  /// <summary>
  /// Starts false, and only SetAutoPlay changes it.
  /// </summary>
  public bool autoPlay = false;


  public Text bestLineText;

  public Text currentLineText;

  public ParticleSystem bestScoreParticles;

  public Image highscoreImg;

  public GameObject autoPlayOffObj;


  public Slider goalSlider;

  public Image goalImage;

  public Text distanceToReach;

  public Text levelText;

  public Transform startPosition;

  public Transform endPosition;

  public Transform currentMaxBar;

  public Transform highScoreBar;

  public Text cash;

  public Image coinImg;

  public Transform goalContainer;

  public Text highestDistanceSliderText;

  public Text highestDistanceSliderTextCopy;

  public Text fadedhighestDistanceSliderText;

  public Text fadedhighestDistanceSliderTextCopy;

  public Transform fadedHighestScoreBar;

  public Transform hudGamePosition;

  public Transform hudMenuPosition;

  public Transform menuButtonsContainer;



  //  Menu Settings  ///////////////////////////////////////////////
  public GameObject noAdsButtonObj;

  public GameObject soundOffObj;

  public GameObject musicOffObj;

  public GameObject vibrationOffObj;

  public GameObject qualityOffObj;

  /// <summary>
  /// Quality has both an on and an off object, while sound, music and vibration each have only an
  /// off object.
  /// </summary>
  public GameObject qualityOnObj;

  public GameObject settingsOutline;

  public Transform settingsOpenPosition;

  public Image gradient;

  //  GamePlay Images  ///////////////////////////////////////////////

  public GameObject TutorialHand;

  public GameObject TapText;

  public GameObject perfectHitObj;

  public GameObject fireHitObj;

  public ParticleSystem onFireTextParticles;

  public Image perfectHitImage;

  public Image perfectComboHitImg;

  public Image tapTimeImage;


  //  Character Selection refs  //////////////////////////////////

  public GameObject leftButton;

  public GameObject rightButton;

  public GameObject characterSelection;

  public Text selectedText;
  public Text selectText;
  public Text availableText;
  public Text availableTimer;
  public Text comingSoonText;
  public GameObject lockedState;
  public GameObject selectedState;
  public GameObject selectState;
  public GameObject unLockedState;
  public GameObject comingSoonState;
  public GameObject timerState;
  public GameObject notificationObj;


  /// <summary>
  /// Flips auto-play and shows autoPlayOffObj only while auto-play is off, so calling it twice
  /// restores both. Starting from the default of false, the first call sets autoPlay to true and
  /// hides the off object.
  /// </summary>
  public void SetAutoPlay() {
    autoPlay = !autoPlay;
    // This runs after the flip, so the object's visibility follows the new value.
    autoPlayOffObj.SetActive(!autoPlay);
  }

}
