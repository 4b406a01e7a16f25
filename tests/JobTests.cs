using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job of ../shared/jobs.md, through the scripts as the engine runs them.
public class JobTests
{
	[Fact]
	public void FindAnOpponent()
	{
		string loaded = null;
		SceneManager.builder = scene => loaded = scene;
		SceneManager.LoadScene("EnemySearchScene");
		EnemySearch search = new GameObject("EnemySearch").AddComponent<EnemySearch>();
		search.names = new[] { "Ada", "Bo", "Cy" };
		search.sPlayerName = new GameObject("sPlayerName").AddComponent<Text>();
		PlayerLoop.Run(4.1f);
		Assert.Contains(PlayerPrefs.GetString("EnemyName"), search.names);
		Assert.Equal(PlayerPrefs.GetString("EnemyName"), search.sPlayerName.text);
		Assert.Equal("EnemySearchScene", loaded);
		PlayerLoop.Run(1);
		Assert.Equal("GameScene", loaded);
	}
}
