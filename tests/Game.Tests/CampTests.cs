using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CampTests
	{
		[Fact]
		public void GameStartCreatesDefaultSavesThenLoadsThem()
		{
			string dir = Scene.Fresh();
			Scene.Object("GameManager", "GameManager").AddComponent<GlobalGameManager>();

			Assert.True(File.Exists(Path.Combine(dir, "PlayerProfile.dat")));
			Assert.True(File.Exists(Path.Combine(dir, "ProgressData.dat")));
			Assert.Equal(500, GlobalGameManager.PProfile.Cash);
			Assert.Equal(15, GlobalGameManager.PProfile.HardCash);
			Assert.Equal(1, GlobalGameManager.PData.Level);
			Assert.Equal(100, GlobalGameManager.PData.Health);

			GlobalGameManager.PProfile.Cash = 123;
			GlobalGameManager.PData.Level = 4;
			Data.SavePlayerProfile(GlobalGameManager.PProfile);
			Data.SaveProgress(GlobalGameManager.PData);
			Engine.Reset("powergen");
			Scene.Object("GameManager", "GameManager").AddComponent<GlobalGameManager>();

			Assert.Equal(123, GlobalGameManager.PProfile.Cash);
			Assert.Equal(4, GlobalGameManager.PData.Level);
		}
	}
}
