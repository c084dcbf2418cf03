/*
 * Animates the background universe as the player's distance changes: sky color, space and galaxy
 * fades, galaxy scale and spin, and parallax positions of the earth and star layers.
 * UpdateUniverse applies each effect in turn from a single distance, using thresholds and
 * durations from GameConstants and GamePlayController. ResetUniverse and GameOver snap everything
 * back to its captured start state. Shooting stars run in a coroutine hosted on
 * GamePlayController, and the rocket, satellite and plane animations each fire once per game until
 * StartGame clears their flags. Reset positions are read from the scene at construction, so
 * GameRefs must be ready by then.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlanetController : GamePlayStateBaseController
{
	/// <summary>
	/// Keyed by planet type; AddPlanetData throws on a duplicate key.
	/// </summary>
	private Dictionary<Planets, PlanetsModel> planetDataDict;
	private PlanetsRefs planetRefs;
	private Vector3 galaxyRotation;
	private Vector3 planetResetPos;
	private Vector3 starsResetPos;
	private double currentDistance;
	private Coroutine shootingStarCoroutine;
	/// <summary>
	/// This field and the five below it hold reciprocals set in DivisionConversions and are used as
	/// multipliers in the fade and scale code.
	/// </summary>
	private float spaceFadeOutOffset;
	private float galaxyFadeOutOffset;
	private float spaceCompleteDistance;
	private float skyStartDistance;
	private float galaxyFadeCompleteDistance;
	private float galaxyScaleCompleteDistance;
	private Vector3 starStartPos;
	private Vector3 starEndPos;
	private Vector3 rocketInitialPosition;
	private Vector3 satelliteInitialPosition;
	private Vector3 planeInitialPosition;
	private bool isRocketLaunched;
	private bool isSatelliteLaunched;
	private bool isPlaneLaunched;
	private Color skyColor;

	public PlanetController()
	{
		this.Initialize();
	}

	private void Initialize()
	{
		this.planetDataDict = new Dictionary<Planets, PlanetsModel>();
		this.planetRefs = Singleton<GameRefs>.Instance.planetsRefs;
		// Earth and star positions are copied now so ResetUniverse can return them to where they
		// sat at construction.
		this.planetResetPos = new Vector3(this.planetRefs.earthTransform.position.x, this.planetRefs.earthTransform.position.y, this.planetRefs.earthTransform.position.z);
		this.starsResetPos = new Vector3(this.planetRefs.starsTransform.position.x, this.planetRefs.starsTransform.position.y, this.planetRefs.starsTransform.position.z);
		this.rocketInitialPosition = this.planetRefs.rocket.localPosition;
		this.satelliteInitialPosition = this.planetRefs.satellite.localPosition;
		this.planeInitialPosition = this.planetRefs.plane.localPosition;
		this.galaxyRotation = new Vector3(35f, 0f, -360f);
		this.DivisionConversions();
		// The first shooting star flies 20 left and 10 down from its scene position;
		// ResetStarCoroutine sets every later path.
		this.starEndPos = new Vector3(this.planetRefs.shootingStar.position.x - 20f, this.planetRefs.shootingStar.position.y - 10f, 0f);
	}

	/// <summary>
	/// Stores reciprocals so per-update code can multiply instead of divide. A zero constant, or a
	/// band whose start and complete distances are equal, gives infinity.
	/// </summary>
	private void DivisionConversions()
	{
		this.spaceCompleteDistance = 1f / GameConstants.spaceCompleteDistance;
		this.skyStartDistance = 1f / GameConstants.skyStartDistance;
		this.galaxyFadeCompleteDistance = 1f / GameConstants.galaxyFadeCompleteDistance;
		this.galaxyScaleCompleteDistance = 1f / GameConstants.galaxyScaleCompleteDistance;
		this.spaceFadeOutOffset = 1f / (GameConstants.spaceCompleteDistance - GameConstants.spaceStartDistance);
		this.galaxyFadeOutOffset = 1f / (GameConstants.galaxyFadeCompleteDistance - GameConstants.galaxyFadeStartDistance);
	}

	public void AddPlanetData(PlanetsModel model)
	{
		this.planetDataDict.Add(model.type, model);
	}

	public void ActivePlanets()
	{
		this.planetRefs.planet.SetActive(true);
	}

	public void ActiveStars()
	{
		this.planetRefs.starsTransform.gameObject.SetActive(true);
	}

	public void AssignInitialPositionsToPlanets()
	{
		for (int i = 0; i < this.planetRefs.planets.Length; i++)
		{
			// Planet i is paired with the Planets value i + 1, so each of those values needs data
			// added first or the lookup throws. The offset is added to the current y, so every
			// call shifts the planets again.
			float yPos = this.planetRefs.planets[i].position.y + (float)(GameConstants.planetInitialPositionFactor * this.planetDataDict[((Planets)(i + 1))].distance);

			this.planetRefs.planets[i].position = new Vector3(this.planetRefs.planets[i].position.x, yPos, this.planetRefs.planets[i].position.z);
		}
	}

	private void RotatePlanets(int i)
	{
		int direction = Random.Range(0, 2) == 0 ? 1 : -1;

		// The last planet in the array is never given a rotation.
		if (i != this.planetRefs.planets.Length - 1)
		{
			// Spins in a random direction forever, adding another 360 degrees on each loop.
			this.planetRefs.planets[i].DORotate(Vector3.forward * 360 * direction, GameConstants.planetsRotationTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
		}
	}

	/// <summary>
	/// Order matters: ScaleGalaxy kills every tween on the galaxy transform, including the spin, so
	/// RotateGalaxy must come after it to restart the spin.
	/// </summary>
	public void UpdateUniverse(double currentDistance)
	{
		this.currentDistance = currentDistance;
		this.FadeSky();
		this.FadeSpaceArea();
		this.PositionPlanets();
		this.PositionStars();
		this.FadeGalaxy();
		this.ScaleGalaxy();
		this.RotateGalaxy();
	}

	public void ResetUniverse()
	{
		this.ResetSpaceArea();
		this.ResetPlanetPosition();
		this.ResetStarsPosition();
		this.ResetFadeGalaxy();
		this.ResetScaleGalaxy();
	}

	private void ResetSpaceArea()
	{
		this.KillSpaceFadeTweens();
		// A zero-duration fade sets alpha to 0 at once.
		this.planetRefs.space.DOFade(0, 0);
		this.planetRefs.spaceGlow.DOFade(0, 0);
		this.planetRefs.sun.DOFade(0, 0);
		this.planetRefs.moon.DOFade(0, 0);

		for (int i = 0; i < this.planetRefs.stars.Length; i++)
		{
			this.planetRefs.stars[i].DOFade(0, 0);
		}
	}

	private void ResetPlanetPosition()
	{
		this.planetRefs.earthTransform.position = this.planetResetPos;
	}

	private void ResetStarsPosition()
	{
		this.planetRefs.starsTransform.position = this.starsResetPos;
	}

	private void ResetFadeGalaxy()
	{
		this.KillGalaxyFadeTween();
		this.planetRefs.galaxy.DOFade(0, 0);
	}

	private void ResetScaleGalaxy()
	{
		this.KillGalaxyScaleTween();
		// Resets to the largest scale, the one used before the shrink starts.
		this.planetRefs.galaxy.transform.DOScale(Vector3.one * GameConstants.galaxyMaxScaleLimit, 0);
	}

	private void FadeSky()
	{
		if (this.currentDistance > GameConstants.groundDistance)
		{
			// t is distance / skyStartDistance, and Color.Lerp clamps t to 0..1, so beyond that
			// distance the sky holds the change color; with a start of 500, a distance of 250
			// blends halfway.
			float curveOffset = (float)this.currentDistance * this.skyStartDistance;

			this.skyColor = Color.Lerp(GameConstants.skyInitialColor, GameConstants.skyChangeColor, curveOffset);

			// Killing first keeps earlier color tweens from fighting the new one; the ground
			// branch below starts its tween without a kill.
			this.planetRefs.cam.DOKill();
			this.planetRefs.cam.DOColor(this.skyColor, GameConstants.skyBlendTime);
		}
		else
		{
			this.planetRefs.cam.DOColor(GameConstants.skyInitialColor, GameConstants.skyBlendTime);
		}
	}

	private void FadeSpaceArea()
	{
		// The proportional fade applies only while moving up inside the band; moving down inside
		// it falls through to the last branch.
		if (Singleton<GamePlayController>.Instance.direction == Direction.Up && this.currentDistance > GameConstants.spaceStartDistance && this.currentDistance < GameConstants.spaceCompleteDistance)
		{
			this.KillSpaceFadeTweens();

			// Alpha here is distance / complete distance, so it is already above zero at the band
			// start; with a start of 100 and a complete distance of 400, a distance of 200 gives
			// 0.5.
			float curveOffset = (float)this.currentDistance * this.spaceCompleteDistance;

			this.planetRefs.space.DOFade(curveOffset, Singleton<GamePlayController>.Instance.SpaceFadeTime);
			this.planetRefs.spaceGlow.DOFade(curveOffset, Singleton<GamePlayController>.Instance.SpaceFadeTime);
			this.planetRefs.sun.DOFade(curveOffset, Singleton<GamePlayController>.Instance.SpaceFadeTime);
			this.planetRefs.moon.DOFade(curveOffset, Singleton<GamePlayController>.Instance.SpaceFadeTime);

			for (int i = 0; i < this.planetRefs.stars.Length; i++)
			{
				// Stars fade in half the time the other sprites take.
				this.planetRefs.stars[i].DOFade(curveOffset, Singleton<GamePlayController>.Instance.SpaceFadeTime / 2f);
			}
		}
		else if (this.currentDistance > GameConstants.spaceCompleteDistance)
		{
			this.KillSpaceFadeTweens();
			this.planetRefs.space.DOFade(1, GameConstants.spaceFadeInMinTime);
			this.planetRefs.spaceGlow.DOFade(1, GameConstants.spaceFadeInMinTime);
			this.planetRefs.sun.DOFade(1, GameConstants.spaceFadeInMinTime);
			this.planetRefs.moon.DOFade(1, GameConstants.spaceFadeInMinTime);

			for (int i = 0; i < this.planetRefs.stars.Length; i++)
			{
				this.planetRefs.stars[i].DOFade(1, GameConstants.spaceFadeInMinTime);
			}
		}
		else
		{
			// This branch covers distances below the band, distances inside it when not moving up,
			// and a distance exactly at completion. Alpha is (distance - start) / (complete -
			// start), floored at 0 here and capped at 1 by Mathf.Lerp. With a start of 100 and a
			// complete distance of 400, a distance of 250 gives 0.5 and anything below 100 gives
			// 0.
			float curveOffset = (float)this.currentDistance - GameConstants.spaceStartDistance;

			if (curveOffset < 0)
			{
				curveOffset = 0;
			}

			float alpha = Mathf.Lerp(0, 1, curveOffset * this.spaceFadeOutOffset);
			// Near-invisible targets fade in 0.1 seconds so they disappear quickly.
			float time = alpha <= 0.05f ? 0.1f : Singleton<GamePlayController>.Instance.SpaceFadeTime;

			this.KillSpaceFadeTweens();
			this.planetRefs.space.DOFade(alpha, time);
			this.planetRefs.spaceGlow.DOFade(alpha, time);
			this.planetRefs.sun.DOFade(alpha, time);
			this.planetRefs.moon.DOFade(alpha, time);

			for (int i = 0; i < this.planetRefs.stars.Length; i++)
			{
				this.planetRefs.stars[i].DOFade(alpha, time);
			}
		}
	}

	private void KillSpaceFadeTweens()
	{
		this.planetRefs.space.DOKill();
		this.planetRefs.spaceGlow.DOKill();
		this.planetRefs.sun.DOKill();
		this.planetRefs.moon.DOKill();

		for (int i = 0; i < this.planetRefs.stars.Length; i++)
		{
			this.planetRefs.stars[i].DOKill();
		}
	}

	private void PositionPlanets()
	{
		if (this.currentDistance > GameConstants.groundDistance)
		{
			float curveOffset = (float)this.currentDistance * GameConstants.planetSlowFactor;

			// Earth's y becomes minus distance times planetSlowFactor, replacing the reset y
			// rather than offsetting from it.
			this.planetRefs.earthTransform.position = new Vector3(this.planetRefs.earthTransform.position.x,
				-curveOffset,
				this.planetRefs.earthTransform.position.z);
		}
		else
		{
			this.planetRefs.earthTransform.position = this.planetResetPos;
		}
	}

	private void FadeGalaxy()
	{
		// Same three-branch scheme as FadeSpaceArea but with no direction check, and the complete
		// distance itself falls into the fully opaque branch.
		if (this.currentDistance > GameConstants.galaxyFadeStartDistance && this.currentDistance < GameConstants.galaxyFadeCompleteDistance)
		{
			this.KillGalaxyFadeTween();

			float curveOffset = (float)this.currentDistance * this.galaxyFadeCompleteDistance;

			this.planetRefs.galaxy.DOFade(curveOffset, Singleton<GamePlayController>.Instance.GalaxyFadeTime);
		}
		else if (this.currentDistance >= GameConstants.galaxyFadeCompleteDistance)
		{
			this.KillGalaxyFadeTween();
			this.planetRefs.galaxy.DOFade(1, GameConstants.galaxyFadeMinTime);
		}
		else
		{
			float curveOffset = (float)this.currentDistance - GameConstants.galaxyFadeStartDistance;

			if (curveOffset < 0)
			{
				curveOffset = 0;
			}

			float alpha = Mathf.Lerp(0, 1, curveOffset * this.galaxyFadeOutOffset);
			float time = alpha <= 0.05f ? 0.1f : Singleton<GamePlayController>.Instance.GalaxyFadeTime;

			this.KillGalaxyFadeTween();
			this.planetRefs.galaxy.DOFade(alpha, time);
		}
	}

	private void KillGalaxyFadeTween()
	{
		this.planetRefs.galaxy.DOKill();
	}

	private void KillGalaxyScaleTween()
	{
		this.planetRefs.galaxy.transform.DOKill();
	}

	private void ScaleGalaxy()
	{
		if (this.currentDistance > GameConstants.galaxyScaleStartDistance && this.currentDistance < GameConstants.galaxyScaleCompleteDistance)
		{
			this.KillGalaxyScaleTween();

			// Scale moves from the max limit toward the min limit as distance / complete distance
			// grows; with a complete distance of 1000, a distance of 600 lerps 60% of the way.
			float curveOffset = (float)this.currentDistance * this.galaxyScaleCompleteDistance;
			float scale = Mathf.Lerp(GameConstants.galaxyMaxScaleLimit, GameConstants.galaxyMinScaleLimit, curveOffset);

			this.planetRefs.galaxy.transform.DOScale(Vector3.one * scale, Singleton<GamePlayController>.Instance.GalaxyScaleTime);
		}
		else if (this.currentDistance >= GameConstants.galaxyScaleCompleteDistance)
		{
			this.KillGalaxyScaleTween();
			this.planetRefs.galaxy.transform.DOScale(Vector3.one * GameConstants.galaxyMinScaleLimit, GameConstants.galaxyScaleMinTime);
		}
		else
		{
			this.KillGalaxyScaleTween();
			this.planetRefs.galaxy.transform.DOScale(Vector3.one * GameConstants.galaxyMaxScaleLimit, Singleton<GamePlayController>.Instance.GalaxyScaleTime);
		}
	}

	private void PositionStars()
	{
		// Stars follow -distance * starsSlowFactor from the ground up to galaxy fade completion,
		// then stay fixed at starsMaxDistance. Exactly at completion, or below the ground, their
		// position is left unchanged.
		if (this.currentDistance >= GameConstants.groundDistance && this.currentDistance < GameConstants.galaxyFadeCompleteDistance)
		{
			float curveOffset = (float)this.currentDistance * GameConstants.starsSlowFactor;

			this.planetRefs.starsTransform.position = new Vector3(this.planetRefs.starsTransform.position.x,
				-curveOffset,
				this.planetRefs.starsTransform.position.z);
		}
		else if (this.currentDistance > GameConstants.galaxyFadeCompleteDistance)
		{
			this.planetRefs.starsTransform.position = new Vector3(this.planetRefs.starsTransform.position.x,
				GameConstants.starsMaxDistance,
				this.planetRefs.starsTransform.position.z);
		}
	}

	private void RotateGalaxy()
	{
		// Called on every update; each call starts a new endless spin after ScaleGalaxy's kill has
		// removed the previous one.
		this.planetRefs.galaxy.transform.DORotate(this.galaxyRotation, GameConstants.galaxyRotateTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
	}

	public void CheckShootingStars(double maxDistance)
	{
		// Starts the loop at most once; the handle stays set until KillShootingStarsCoroutine
		// clears it.
		if (maxDistance > GameConstants.shootingStarsAppearanceDistance && this.shootingStarCoroutine == null)
		{
			this.shootingStarCoroutine = Singleton<GamePlayController>.Instance.StartCoroutine(this.ShootingStarsCoroutine());
		}
	}

	private IEnumerator ShootingStarsCoroutine()
	{
		while (true)
		{
			// Each pass waits 0.5 to 2 seconds, and a star launches only while the current
			// distance is above the appearance distance.
			float waitTime = Random.Range(0.5f, 2);

			if (this.currentDistance > GameConstants.shootingStarsAppearanceDistance)
			{
				// The flight takes half the wait, so each star finishes and resets before the next
				// pass.
				this.ShotStar(waitTime * 0.5f);
			}

			yield return new WaitForSeconds(waitTime);
		}
	}

	private void ShotStar(float time)
	{
		this.planetRefs.shootingStar.gameObject.SetActive(true);
		// On completion, ResetStarCoroutine hides the star and sets the next start and end points.
		this.planetRefs.shootingStar.DOMove(this.starEndPos, time).SetEase(Ease.Linear).OnComplete(this.ResetStarCoroutine);
	}

	public void ResetStarCoroutine()
	{
		this.planetRefs.shootingStar.gameObject.SetActive(false);

		// The next path starts at x 120 with a random y between 200 and 400, and ends 220 left and
		// 300 down at the same z.
		this.starStartPos = new Vector3(120,
			Random.Range(200f, 400f),
			-74.9f);
		this.planetRefs.shootingStar.position = this.starStartPos;
		this.starEndPos = new Vector3(this.starStartPos.x - 220f,
			this.starStartPos.y - 300f,
			-74.9f);
	}

	public void KillShootingStarsCoroutine()
	{
		if (this.shootingStarCoroutine != null)
		{
			// StopCoroutine is called on the same host that started the coroutine.
			Singleton<GamePlayController>.Instance.StopCoroutine(this.shootingStarCoroutine);
			this.shootingStarCoroutine = null;
		}
	}

	private Vector3 ClampVector(Vector3 value, float min, float max)
	{
		// Each component is clamped separately to the same range.
		float x = Mathf.Clamp(value.x, min, max);
		float y = Mathf.Clamp(value.y, min, max);
		float z = Mathf.Clamp(value.z, min, max);
		return new Vector3(x, y, z);
	}

	public void StartGame()
	{
		// Re-arms the one-shot launch animations for the new game.
		this.isRocketLaunched = false;
		this.isSatelliteLaunched = false;
		this.isPlaneLaunched = false;
	}

	public void PauseGame()
	{
	}

	public void ResumeGame()
	{
	}

	public void GameOver()
	{
		// Resets the visuals and clears the coroutine handle, so the next CheckShootingStars can
		// start the stars again.
		this.ResetUniverse();
		this.KillShootingStarsCoroutine();
	}

	public void LaunchRocket(float currentDistance, float newMaxDistance)
	{
		// Fires once per game, and only once the current distance is past the launch distance
		// while newMaxDistance is still below the animation limit.
		if (!this.isRocketLaunched && newMaxDistance < GameConstants.rocketAnimationLimit && currentDistance > GameConstants.rocketLaunchDistance)
		{
			Singleton<SoundController>.Instance.PlaySfx(Sfx.RocketLaunch, 0.4f);
			this.isRocketLaunched = true;
			this.planetRefs.rocketAnim.Play();
		}
	}

	public void LaunchSatellite(float currentDistance, float newMaxDistance)
	{
		if (!this.isSatelliteLaunched && newMaxDistance < GameConstants.satelliteAnimationLimit && currentDistance > GameConstants.satelliteLaunchDistance)
		{
			Singleton<SoundController>.Instance.PlaySfx(Sfx.SatelliteLaunch, 0.4f);
			this.isSatelliteLaunched = true;
			this.planetRefs.satelliteAnim.Play();
		}
	}

	public void LaunchPlane(float currentDistance, float newMaxDistance)
	{
		if (!this.isPlaneLaunched && newMaxDistance < GameConstants.planeAnimationLimit && currentDistance > GameConstants.planeLaunchDistance)
		{
			Singleton<SoundController>.Instance.PlaySfx(Sfx.PlaneLaunch, 0.4f);
			this.isPlaneLaunched = true;
			this.planetRefs.planeAnim.Play();
		}
	}
}
