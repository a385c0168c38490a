// The tests' one helper: a clean engine and empty PlayerPrefs for each test, the build list, and
// the scene objects with the inspector values that the game's scripts look up.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so this constructor resets the host and build list
/// before every test and Dispose checks the logged errors after it.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Nineteen named scenes whose order the tests rely on for both names and build indices; for
	/// example, index 9 is Chapter_1_Exor.
	/// </summary>
	static readonly string[] named = { "Start", "Main", "Career Mode Levels Lobby", "Story Lobby", "Story1_Main", "Story2_Main",
		"Story3_Main", "1EscapeScene_01", "Chapter_1_RM", "Chapter_1_Exor", "Chapter_2_RM", "Essex 2", "Board", "KeyLock",
		"Answer_Scene", "library", "there", "pull closer", "smell her neck" };

	protected GameTest()
	{
		Host.Reset();
		// Pads the list to 70 with "Level 19" to "Level 69", so each "Level n" sits at build index
		// n and LoadScene(20) opens "Level 20".
		Host.buildList = named.Concat(Enumerable.Range(named.Length, 70 - named.Length).Select(i => "Level " + i)).ToArray();
	}

	// A script's error fails the test, unless the test expects it and clears it.
	public void Dispose() => Assert.Empty(Host.errors);

	protected static string Scene => SceneManager.GetActiveScene().name;

	// Opens a scene as the game's start: the first scene's managers, then what build makes.
	protected static void Open(string scene, Action build, int story = 0)
	{
		// Each call replaces the scene's builder, so the last Open of a name decides what that
		// scene holds, and the managers are made before the scene's own objects.
		Host.scenes[scene] = () => { Managers(new GameObject("Managers")); build(); };
		Host.Start(scene);
		// DataManager.Instance comes from the managers that the start scene has just made, so the
		// story key is set after Host.Start and before the first frame.
		if (story != 0) DataManager.Instance.story_key = story;
		Host.Frame();
	}

	protected static void Managers(GameObject managers)
	{
		managers.AddComponent<DataManager>();
		managers.AddComponent<Answers>();
		managers.AddComponent<Hints>().spriteHints = Sprites(4);
		managers.AddComponent<AudioSource>();
		MusicManager music = managers.AddComponent<MusicManager>();
		music.mainBackgroundMusic = Clips(3);
		// Sixty slots with no clips in them: the array has a length but holds only nulls.
		music.story_music_1 = new AudioClip[60];
		music.story_music_4 = Clips(3);
		music.soundEffect_3 = Clips(2);
		managers.AddComponent<AdManager>();
		managers.AddComponent<IAPManager>();
	}

	protected static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = "sprite " + i }).ToArray();
	protected static AudioClip[] Clips(int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = "clip " + i }).ToArray();

	// The object at a path of names, made where it is missing.
	protected static GameObject Obj(string path)
	{
		GameObject go = null;
		// Walks the path one name at a time: the first name is searched with GameObject.Find,
		// later ones among the current object's children, and each missing one is made and
		// parented without keeping its world position.
		foreach (string name in path.Split('/'))
		{
			Transform found = go == null ? GameObject.Find(name)?.transform : go.transform.Find(name);
			// Existing objects are reused, which lets several Add calls stack components on one
			// object, such as Canvas/Next in Story.
			GameObject next = found != null ? found.gameObject : new GameObject(name);
			if (go != null) next.transform.SetParent(go.transform, false);
			go = next;
		}
		return go;
	}

	protected static T Add<T>(string path) where T : Component, new() => Obj(path).AddComponent<T>();

	protected static LevelManager Levels(string scene = "Start")
	{
		LevelManager levels = null;
		Open(scene, () => levels = Add<LevelManager>("LevelManager"));
		return levels;
	}

	// A story scene with its store: GameController's canvases, the open menu and IAPModal.
	protected static GameController Game(int story = 1, int answerKey = 0)
	{
		GameController game = Add<GameController>("GameController");
		game.story_key = story;
		game.answer_key = answerKey;
		game.inputField = Add<InputField>("Canvas/Input");
		game.getAnsCanvas = Add<Canvas>("Canvas/GetAnswerCanvas");
		Add<Button>("Canvas/GetAnswerCanvas/Panel/UseFree");
		Add<Text>("Canvas/GetAnswerCanvas/Panel/UseFree/Text");
		game.getHintCanvas = Add<Canvas>("Canvas/GetHint Canvas");
		Add<Text>("Canvas/GetHint Canvas/Panel/UseHint/Text");
		game.IAPCanvas = Add<Canvas>("Canvas/IAPCanvas");
		Add<Text>("Canvas/IAPCanvas/Panel/Text");
		game.menuCanvas = Add<Canvas>("Canvas/MenuCanvas");
		Add<Button>("Canvas/MenuCanvas/Menu/Hint Button");
		Add<Button>("Canvas/MenuCanvas/Menu/Get Answer Button");
		game.hintCanvas = Add<Canvas>("Canvas/HintCanvas");
		Add<Image>("Canvas/HintCanvas/Image");
		Add<Text>("Canvas/HintCanvas/Image/Text");
		game.answerPlaceHolder = Add<Canvas>("Canvas/AnswerPlaceHolder");
		Add<Text>("Canvas/AnswerPlaceHolder/Text");
		Add<Text>("Canvas/Tag");
		Add<Text>("Canvas/Hint");
		Add<Button>("Canvas/Hint Button");
		Add<Text>("Canvas/NoPurchaseAvail");
		// Public Canvas fields that the lines above left null each get a canvas under Canvas,
		// named after the field.
		foreach (FieldInfo field in typeof(GameController).GetFields().Where(f => f.FieldType == typeof(Canvas) && f.GetValue(game) == null))
			field.SetValue(game, Add<Canvas>("Canvas/" + field.Name));
		// Every public Text field gets a new Text at Canvas/ followed by the field's name.
		foreach (FieldInfo field in typeof(GameController).GetFields().Where(f => f.FieldType == typeof(Text)))
			field.SetValue(game, Add<Text>("Canvas/" + field.Name));
		// This has to follow the filling above, because a Canvas field still null here would throw
		// on .enabled; all canvases start hidden, then only the menu is shown.
		foreach (FieldInfo field in typeof(GameController).GetFields().Where(f => f.FieldType == typeof(Canvas)))
			((Canvas)field.GetValue(game)).enabled = false;
		game.menuCanvas.enabled = true;
		IAPModal modal = Add<IAPModal>("IAPModal");
		// The store modal holds the very Canvas that GameController uses for its IAP canvas.
		modal.IAPCanvas = game.IAPCanvas;
		modal.GetMorePanel = Add<Canvas>("Canvas/GetMorePanel");
		return game;
	}

	// Story 4's keypad scene.
	protected static GameController Keypad()
	{
		// Story 4 with answer key 0, plus the screen Text that getKey fills.
		Open("KeyLock", () => { Game(4, 0); Add<UIManager>("UIManager"); Add<Image>("Canvas/Screen/Panel"); Add<Text>("Canvas/Screen/Panel/Text"); });
		return GameController.Instance;
	}

	// A story scene reading text, with its media, Next button, blink, decision and warning canvases.
	protected static TextController Story(string text)
	{
		TextureManager textures = Add<TextureManager>("TextureManager");
		// One video with a length of 1, so a clip that the story plays ends after a second of
		// frames.
		textures.videos = new[] { new VideoClip { name = "film", length = 1 } };
		textures.sprites = Sprites(2);
		textures.videoImage = Add<RawImage>("Canvas/Video");
		textures.spriteImage = Add<Image>("Canvas/Sprite");
		TextController story = Add<TextController>("TextController");
		// Callers pass "Title/line/line...": the part before the first '/' shows as the title and
		// the later parts as lines.
		story.textfile = new TextAsset(text);
		story.title = Add<Text>("Canvas/Title");
		story.text_placeholder = Add<Text>("Canvas/Text");
		story.next = Add<Button>("Canvas/Next");
		Add<Image>("Canvas/Next");
		Add<Text>("Canvas/Next/Text");
		Add<NextController>("Canvas/Next");
		Add<Image>("Canvas/Blink");
		Add<Blink>("Canvas/Blink");
		story.lockCanvas = Add<Canvas>("Canvas/Lock");
		story.buyCanvas = Add<Canvas>("Canvas/Buy");
		story.statusCanvas = Add<Canvas>("Canvas/Status");
		story.lockCanvas.enabled = story.buyCanvas.enabled = story.statusCanvas.enabled = false;
		Add<Text>("Canvas/Status/Text");
		// Sound effects play from a source on the TextController's own object.
		story.sfxAudioSource = Add<AudioSource>("TextController");
		Add<Canvas>("Canvas/Decision Canvas").enabled = false;
		Add<Text>("Canvas/Decision Canvas/Panel/Dec1/Text");
		Add<Button>("Canvas/Decision Canvas/Panel/Dec1");
		Add<Text>("Canvas/Decision Canvas/Panel/Dec2/Text");
		Add<Button>("Canvas/Decision Canvas/Panel/Dec2");
		Add<Canvas>("Canvas/WarningCanvas");
		Add<Animator>("Canvas/WarningCanvas");
		Add<Text>("Canvas/WarningCanvas/Panel/Content");
		return story;
	}

	// A story scene at its first line, after Next has read the given line.
	protected static TextController Read(string line, int story = 1)
	{
		TextController reader = null;
		// The given line follows the title, so after a second on the first line, Next moves to it,
		// and a second more lets it show.
		Open("Story1_Main", () => { Game(story); reader = Story("Title/" + line); }, story);
		Host.Run(1);
		reader.Next();
		Host.Run(1);
		return reader;
	}
}
