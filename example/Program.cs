// The start: does the host's part for the game, as Unity's build list and scene files would, and
// no more. It builds the first scene and "Main", then runs frames for a few seconds, so that the
// game's own StartupManager loads "Main". The log is printed as it comes.
using UnityEngine;
using UnityEngine.SceneManagement;

Host.Reset(keepPrefs: true);
Host.buildList = new[] { "Start", "Main" };
Host.scenes["Start"] = () =>
{
	GameObject managers = new GameObject("Managers");
	managers.AddComponent<DefaultValuesManager>();
	managers.AddComponent<DataManager>();
	managers.AddComponent<Answers>();
	managers.AddComponent<Hints>().spriteHints = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
	managers.AddComponent<AudioSource>();
	managers.AddComponent<MusicManager>().mainBackgroundMusic = new[] { new AudioClip { name = "menu" }, new AudioClip { name = "main" }, new AudioClip { name = "lobby" } };
	managers.AddComponent<AdManager>();
	managers.AddComponent<IAPManager>();
	// Nothing answers on this port of this machine, so the check shows the game offline.
	Host.Set(managers.AddComponent<NetworkManager>(), "address", "http://127.0.0.1:9/");
	managers.AddComponent<StartupManager>();
	new GameObject("Canvas").AddComponent<Canvas>();
};
Host.scenes["Main"] = () => new GameObject("Canvas").AddComponent<Canvas>();
Host.realTime = true;
Host.Start();
Host.Run(3);
System.Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", hints: " + PlayerPrefsManager.GetHint() + ", free answers: " + PlayerPrefsManager.GetAnswersAvail());
