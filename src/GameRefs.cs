/*
 * Scene-level singleton exposing inspector-assigned reference holders for views, gameplay, sound,
 * loading, tosser and planets, plus a fade image.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRefs : Singleton<GameRefs> {

	public ViewRefs viewRefs;
	public GamePlayRefs gamePlayRefs;
	public SoundRefs soundRefs;
	public LoadingRefs loadingRefs;
	public TosserRefs tosserRefs;
	public PlanetsRefs planetsRefs;

	public Image fadeImage;
}
