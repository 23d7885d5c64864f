/*
 * Drives the battle scene through Player frames and checks what units, bullets, pets, boss
 * effects, boss deaths and the trap animation do to the boss, the power bar, coins and saved
 * progress. Each test first seeds PlayerPrefs or singleton data, then builds the scene with
 * BattleScene.Make and adds units or bullets. It then advances game time with Wait, Frame or
 * WaitUntil before asserting. The value passed to Make comes back as the killed boss's age on
 * cards and in the album. Wait rounds to whole 0.02 s frames, so Wait(0.4f) runs 20 frames.
 */
using System;
using UnityEngine;
using Xunit;

public class ArmyUnitTests : GameTest
{
	[Fact]
	public void AnAttackSendsItsDamageOnceAndFiresTheBulletOfItsKindHalfWay()
	{
		BattleScene.Make(50);
		// Range level 3 with a range power upgrade of 1.5 shows up as an attack of 9 on the power
		// bar.
		PlayerPrefs.SetInt("Range1Level", 3);
		PetSkillData.GetInstance().upgradeRangePower = 1.5f;
		GameObject unit = BattleScene.Unit("RangeArmy", "XML/Army/Range/Range1.xml", -3);
		Animator animator = unit.GetComponent<Animator>();
		animator.Play("ArmySpawn");
		// One second after the spawn animation the unit wants to attack. Playing ArmyAttack then
		// lets the test step through the attack in slices of 0.4 s and 0.2 s.
		Player.Wait(1);
		Assert.True(animator.GetBool("Attack"));
		animator.Play("ArmyAttack");
		Player.Wait(0.4f);
		// The bar already holds 9 before any bullet exists, and it still holds only 9 after the
		// bullet has flown. So the damage is counted once per attack.
		Assert.Equal(9, MonsterEscapeBar.GetInstance().powerBar);
		Assert.Null(GameObject.Find("RangeBullet1(Clone)"));
		Player.Wait(0.2f);
		GameObject bullet = GameObject.Find("RangeBullet1(Clone)");
		Assert.Equal(9, bullet.GetComponent<RangeArmyBullet>().bulletDamage);
		// The expected x is the unit's -3, plus the 0.3 FirePoint offset that BattleScene.Unit
		// gives, plus 0.3 of travel, checked to one decimal.
		Assert.Equal(-3 + 0.3f + 0.3f, bullet.transform.position.x, 1);
		Player.Wait(0.5f);
		Assert.Equal(9, MonsterEscapeBar.GetInstance().powerBar);
		Assert.False(animator.GetBool("Attack"));
		Assert.True(animator.GetBool("JumpAttack"));
	}

	[Fact]
	public void TheSkillOfThePetSavedAsSelectedHoldsInANewRun()
	{
		// The pet is never selected through PetData here. The saved prefs alone must give the
		// attack of 12.
		PlayerPrefs.SetString("PetData", "1,1,1,1");
		PlayerPrefs.SetInt("CurrentPet", 1);
		PlayerPrefs.SetInt("Range1Level", 6);
		BattleScene.Make(50);
		GameObject unit = BattleScene.Unit("RangeArmy", "XML/Army/Range/Range1.xml", -3);
		Player.Frame();
		unit.GetComponent<Animator>().Play("ArmyAttack");
		Player.Frame();
		Assert.Equal(12, MonsterEscapeBar.GetInstance().powerBar);
	}

	[Fact]
	public void MeleeAndFlyingUnitsFireTheirOwnBullets()
	{
		BattleScene.Make(50);
		PlayerPrefs.SetInt("Melee2Level", 2);
		PlayerPrefs.SetInt("FlyPowerLevel", 4);
		GameObject melee = BattleScene.Unit("MeleeArmy", "XML/Army/Melee/Melee2.xml", -2);
		// This unit reads the Melee1 data but is tagged FlyArmy, and it still fires a FlyBullet1.
		GameObject fly = BattleScene.Unit("FlyArmy", "XML/Army/Melee/Melee1.xml", -4);
		Player.Frame();
		melee.GetComponent<Animator>().Play("ArmyAttack");
		fly.GetComponent<Animator>().Play("ArmyAttack");
		Player.Wait(0.55f);
		// Both attacks count on the power bar, 8 from the melee unit and 4 from the flying one.
		// After 0.55 s only the melee hit of 8 has come off the boss's 100 HP.
		Assert.Equal(8 + 4, MonsterEscapeBar.GetInstance().powerBar);
		Assert.Equal(4, GameObject.Find("FlyBullet1(Clone)").GetComponent<FlyArmyBullet>().bulletDamage);
		Assert.Equal(100 - 8, BattleScene.BossHP);
	}

	[Fact]
	public void WithoutAFightingBossItWalksAndJumpsBetweenTheSpawnPointAndItsHeight()
	{
		// With no BattleScene.Make there is no boss, and the spawn point sits at the unit's own
		// start of (-3, -1).
		GameObject spawn = new GameObject("MeleeTypeSpawnPoint");
		spawn.transform.position = new Vector3(-3, -1, 0);
		GameObject unit = BattleScene.Unit("MeleeArmy", "XML/Army/Melee/Melee1.xml", -3);
		float low = 9, high = -9;
		// The 100 frames are 2 s of game time. The lowest y seen stays near the start of -1 and
		// the highest reaches about -0.78, so the unit hops about 0.2 while walking.
		for (int i = 0; i < 100; i++)
		{
			Player.Frame();
			low = Math.Min(low, unit.transform.position.y);
			high = Math.Max(high, unit.transform.position.y);
		}
		Assert.True(unit.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base.ArmyWalk"));
		Assert.InRange(high, -0.8f, -0.75f);
		Assert.InRange(low, -1.03f, -0.97f);
	}
}

public class BattleSceneTests : GameTest
{
	[Fact]
	public void AnUnlockedSummonMakesAUnitOfItsKindAtEachSummonTime()
	{
		PlayerPrefs.SetInt("SummonRangeLevel", 2);
		BattleScene.Make(50);
		// Wait(7.9f) is 395 frames and no unit exists yet. Within the next 10 frames one appears,
		// named RangeArmy1 at x -3, and a second one comes 8 s later.
		Player.Wait(7.9f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("RangeArmy"));
		Player.Wait(0.2f);
		GameObject unit = GameObject.Find("RangeArmy1");
		Assert.Equal("RangeArmy", unit.tag);
		Assert.Equal(-3f, unit.transform.position.x);
		Player.Wait(8);
		// With summon level 2 saved, the unit's display id stays between 1 and 2.
		Assert.InRange(unit.GetComponent<ArmyController>().displayArmyID, 1, 2);
		Assert.NotNull(GameObject.Find("RangeArmy2"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("MeleeArmy"));
	}

	[Fact]
	public void TheSelectedPetShootsAtItsSpeedWithItsPowerUntilTheBossEscapes()
	{
		PlayerPrefs.SetString("PetData", "2,1,1,3");
		PetData.GetInstance().SelectedPetData(1);
		BattleScene.Make(50);
		// The first pet shot appears between 1.9 s and 2 s. Its damage of 24 has come off the
		// boss's 100 HP 1.5 s later.
		Player.Wait(1.9f);
		Assert.Null(GameObject.Find("PetBullet(Clone)"));
		Player.Wait(0.1f);
		Assert.Equal(24, GameObject.Find("PetBullet(Clone)").GetComponent<PetArmyBullet>().bulletDamage);
		Player.Wait(1.5f);
		Assert.Equal(100 - 24, BattleScene.BossHP);
		// Setting escapeTime to 0 ends the fight, and no pet shot appears in the next 3 s.
		MonsterEscapeBar.GetInstance().escapeTime = 0;
		Player.Wait(3);
		Assert.Null(GameObject.Find("PetBullet(Clone)"));
	}

	[Fact]
	public void ABossStillFightingAtTheEscapeTimeWalksOffPushingUnitsAndANewOneOfTheSameWaveComes()
	{
		PlayerPrefs.SetInt("LackeyWave", 3);
		GameObject boss = BattleScene.Make(50);
		GameObject unit = BattleScene.Unit("MeleeArmy", "XML/Army/Melee/Melee1.xml", 2.5f);
		// After 30.5 s the boss stands at x 2 with the unit 0.9 to 1 behind it. Both are destroyed
		// within 5 s. Ten seconds later a new boss stands at 3, and LackeyWave stays at 3.
		Player.Wait(30.5f);
		Assert.Equal(2f, boss.transform.position.x, 1);
		Assert.InRange(boss.transform.position.x - unit.transform.position.x, 0.9f, 1f);
		WaitUntil(() => boss == null, 5);
		Assert.True(unit == null);
		Player.Wait(10);
		Assert.Equal(3f, GameObject.FindGameObjectWithTag("Boss").transform.position.x);
		Assert.Equal(3, GameData.GetInstance().GetLackeyWave());
	}
}

public class BulletTests : GameTest
{
	/// <summary>
	/// Instantiates a bullet prefab at (x, y) and sets its damage on FlyArmyBullet if it has one,
	/// otherwise on MeleeArmyBullet. A prefab with neither throws NullReferenceException.
	/// </summary>
	static GameObject Fire(string prefab, float x, float y, int damage)
	{
		GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab));
		bullet.transform.position = new Vector3(x, y, 0);
		if (bullet.GetComponent<FlyArmyBullet>() != null) bullet.GetComponent<FlyArmyBullet>().bulletDamage = damage;
		else bullet.GetComponent<MeleeArmyBullet>().bulletDamage = damage;
		return bullet;
	}

	[Fact]
	public void AMeleeHitPaysAndHurtsAtOnceThenGoesWhenItsSoundEnds()
	{
		BattleScene.Make(50);
		GameObject bullet = Fire("Prefab/Army/Melee/MeleeBullet1", 0, 0, 7);
		// One frame is enough for a melee hit of 7 to pay 7 coins and bring HP to 100 - 7 = 93.
		// The bullet object itself is destroyed between 0.9 s and 1.1 s.
		Player.Frame();
		Assert.Equal(7, GameData.GetInstance().GetCoin());
		Assert.Equal(93, BattleScene.BossHP);
		Player.Wait(0.1f);
		Assert.True(GameObject.Find("CoinIcon").transform.localScale.x > 1);
		Player.Wait(0.8f);
		Assert.False(bullet == null);
		Player.Wait(0.2f);
		Assert.True(bullet == null);
	}

	[Fact]
	public void BonesAndRangeShotsPayOnTouchingTheBossColliderAndNothingOnTheDestroyLine()
	{
		BattleScene.Make(50);
		GameObject bone = Fire("Prefab/Army/FlyBullet1", 0.5f, 1.2f, 3);
		GameObject shot = Fire("Prefab/Army/Range/RangeBullet2", 0.5f, 1.2f, 5);
		shot.GetComponent<RangeArmyBullet>().SetArmyID(2);
		// Both shots start at (0.5, 1.2) and are gone within a second. Together they pay 3 + 5 = 8
		// coins and take 8 HP.
		Player.Wait(1);
		Assert.True(bone == null && shot == null);
		Assert.Equal(8, GameData.GetInstance().GetCoin());
		Assert.Equal(92, BattleScene.BossHP);

		// A bone fired at (4.5, 6) is destroyed within 0.8 s without paying anything.
		GameObject miss = Fire("Prefab/Army/FlyBullet1", 4.5f, 6, 3);
		Player.Wait(0.8f);
		Assert.True(miss == null);
		Assert.Equal(8, GameData.GetInstance().GetCoin());

		// A spinning bone of the arc type still falls along its arc onto the boss.
		GameObject arc = Fire("Prefab/Army/FlyBullet1", -1, 1, 3);
		arc.GetComponent<FlyArmyBullet>().bulletType = 1;
		Player.Wait(1);
		Assert.True(arc == null);
		Assert.Equal(11, GameData.GetInstance().GetCoin());
	}

	/// <summary>
	/// Builds a pet shot by hand rather than from a prefab. It has a 0.3 square collider, damage 6
	/// and a child PetBulletParticle that the test reads for emitted particles.
	/// </summary>
	static GameObject PetShot(float x)
	{
		GameObject shot = new GameObject("PetBullet");
		shot.transform.position = new Vector3(x, -1, 0);
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		shot.AddComponent<AudioSource>();
		shot.AddComponent<PetArmyBullet>().bulletDamage = 6;
		GameObject trail = new GameObject("PetBulletParticle");
		trail.transform.parent = shot.transform;
		trail.AddComponent<ParticleSystem>();
		return shot;
	}

	[Fact]
	public void APetShotArcsToTheBossAndPaysOrShrinksAwayIfItMisses()
	{
		BattleScene.Make(50);
		GameObject shot = PetShot(-3);
		GameObject second = PetShot(-3);
		ParticleSystem trail = shot.transform.Find("PetBulletParticle").GetComponent<ParticleSystem>();
		ParticleSystem secondTrail = second.transform.Find("PetBulletParticle").GetComponent<ParticleSystem>();
		// Two shots of 6 pay 12 and leave the boss at 88. With the boss collider then disabled, a
		// third shot keeps scale 1 at 1.5 s, is gone by 1.8 s and pays nothing.
		Player.Wait(1.5f);
		Assert.Equal(12, GameData.GetInstance().GetCoin());
		Assert.Equal(88, BattleScene.BossHP);
		Assert.True(trail.emitted > 1 && secondTrail.emitted > 1);
		Player.Wait(1);
		Assert.True(shot == null && second == null);

		BattleScene.Boss.GetComponent<BoxCollider2D>().enabled = false;
		GameObject miss = PetShot(-3);
		Player.Wait(1.5f);
		Assert.Equal(1f, miss.transform.localScale.x);
		Player.Wait(0.3f);
		Assert.True(miss == null);
		Assert.Equal(12, GameData.GetInstance().GetCoin());
	}

	[Fact]
	public void EnoughHitsKillTheBossAndStartItsDeath()
	{
		BattleScene.Make(50);
		// Two hits of 60 exceed the 100 HP in one frame, which stops the boss attacking. Fireworks
		// and a boss scaled above 1 follow within 1.1 s.
		Fire("Prefab/Army/Melee/MeleeBullet1", 0, 0, 60);
		Fire("Prefab/Army/Melee/MeleeBullet1", 0, 0, 60);
		Player.Frame();
		Assert.False(BattleScene.Boss.GetComponent<BossController>().canAttack);
		Player.Wait(1.1f);
		Assert.True(GameObject.Find("FireworksParticle ").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(BattleScene.Boss.transform.localScale.x > 1);
	}
}

public class BossAttackEffectTests : GameTest
{
	[Fact]
	public void EffectsMoveGrowAndPlayTheirFramesThenGo()
	{
		BattleScene.Make(40);
		AttackEffectType effects = BattleScene.Boss.GetComponent<AttackEffectType>();
		// The boulder starts at x 2. After 0.5 s (25 frames) it has moved to -1 at half scale, and
		// it is gone by 1.02 s.
		effects.BossAttackType("scale", "Boulder");
		GameObject boulder = GameObject.Find("BossAttackEffect");
		Assert.Equal(2f, boulder.transform.position.x);
		Player.Wait(0.5f);
		Assert.Equal(0.5f, boulder.transform.localScale.x, 2);
		Assert.Equal(-1f, boulder.transform.position.x, 2);
		Player.Wait(0.52f);
		Assert.True(boulder == null);

		effects.BossAttackType("straight", "Shockwave");
		GameObject wave = GameObject.Find("BossAttackEffect");
		Assert.Equal(0.7f + 0.5f, wave.transform.localScale.x, 3);
		Player.Wait(1.6f);
		Assert.True(wave == null);

		effects.BossAttackType("firePointAnimation", "Flame");
		GameObject flame = GameObject.Find("BossAttackEffect");
		Assert.Equal(1.2f, flame.transform.localScale.x, 3);
		// A second effect is started while the flame plays, and the flame's frames still advance:
		// Flame_1 after 2 frames, Flame_3 after 5 more. The flame is gone 10 frames later.
		effects.BossAttackType("straight", "Shockwave");
		Player.Wait(0.04f);
		Assert.Equal("Flame_1", flame.GetComponent<SpriteRenderer>().sprite.name);
		Player.Wait(0.1f);
		Assert.Equal("Flame_3", flame.GetComponent<SpriteRenderer>().sprite.name);
		Player.Wait(0.2f);
		Assert.True(flame == null);

		// An empty effect type or an empty name leaves no BossAttackEffect 1.5 s later.
		effects.BossAttackType("", "Boulder");
		effects.BossAttackType("scale", "");
		Player.Wait(1.5f);
		Assert.Null(GameObject.Find("BossAttackEffect"));
	}
}

public class BossDeathTests : GameTest
{
	static int calls;

	/// <summary>
	/// Saves the waves, clears the callback counter and starts the boss's death animation. calls
	/// then counts how often the finish callback ran, and the tests that read it expect exactly one
	/// call.
	/// </summary>
	static void Kill(int lackeyWave)
	{
		PlayerPrefs.SetInt("LackeyWave", lackeyWave);
		PlayerPrefs.SetInt("Wave", 3);
		calls = 0;
		BattleScene.Boss.GetComponent<MonsterCardAnimation>().PlayDeathAnimation(() => calls++);
	}

	[Fact]
	public void TheBiggestBossShowsItsAgeCardUntilATapThenItFliesToTheAlbum()
	{
		GameObject root = BattleScene.Make(85).transform.parent.gameObject;
		Kill(5);
		Player.Wait(1.1f);
		Assert.True(GameObject.Find("FireworksParticle ").GetComponent<ParticleSystem>().isPlaying);
		WaitUntil(() => GameObject.Find("Card(Clone)") != null, 3);
		// By the time the card appears, the boss has shrunk to a y scale of 0.
		Assert.Equal(0f, BattleScene.Boss.transform.localScale.y);
		Assert.True(GameObject.Find("MonsterCardEffect").renderer.enabled);
		Player.Wait(1);
		Assert.True(UIHandler.GetInstance().isDimScreen);
		Assert.Equal("AGE 85M", Text("Card(Clone)/MonsterAge"));
		Assert.Equal("A moss giant from the old forest.", Text("Card(Clone)/MonsterDescription1"));
		Assert.Equal("MonsterCard_4", SpriteName("Card(Clone)/Chicken5"));
		Assert.Equal(1f, GameObject.Find("Card(Clone)").transform.localScale.x);
		Player.Wait(2);
		Assert.NotNull(GameObject.Find("Card(Clone)"));
		// The card stays until tapped. Within the two frames Tap runs, the theme switches to 2 and
		// the screen is undimmed.
		Player.Tap("Card(Clone)");
		Assert.Equal(2, ScrollBackGround.GetInstance().GetCurrentTheme());
		Assert.False(UIHandler.GetInstance().isDimScreen);
		Player.Wait(1);
		Assert.Null(GameObject.Find("Card(Clone)"));
		Assert.Equal(1, calls);
		Assert.True(root == null);
		// The biggest boss pays no coins, but it unlocks theme 2 and its parent object is
		// destroyed along with the card.
		Assert.Equal(0, GameData.GetInstance().GetCoin());
		Assert.Equal(1, GameData.GetInstance().GetUnlockThemeStatus(2));
	}

	[Fact]
	public void ABossThatIsNotTheBiggestGivesADrumstickCardWorthTheWave()
	{
		// A saved age of 90 for theme 1 means the boss of age 30 is not the biggest. So the card
		// is a drumstick card with no chickens or age, and the saved 90 stays as it is.
		GameData.GetInstance().SaveBossAge(1, 90);
		BattleScene.Make(30);
		Kill(6);
		WaitUntil(() => GameObject.Find("Card(Clone)") != null, 5);
		Player.Wait(1);
		Assert.Equal("DrumsticksCard_2", SpriteName("Card(Clone)/MonsterCard"));
		Assert.False(GameObject.Find("Card(Clone)/Chicken1").renderer.enabled);
		Assert.Equal("", Text("Card(Clone)/MonsterAge"));
		GameObject card = GameObject.Find("Card(Clone)");
		// The card shrinks below scale 0.3 while moving left past x -1. Then the 300 coins for
		// LackeyWave 6 in Wave 3 are paid.
		WaitUntil(() => card.transform.localScale.x < 0.3f, 6);
		Assert.True(card.transform.position.x < -1);
		Player.Wait(0.5f);
		Assert.Equal(300, GameData.GetInstance().GetCoin());
		Assert.Equal(1, calls);
		Assert.Equal(90, GameData.GetInstance().GetBossAge(1));
	}

	[Fact]
	public void AKillBelowTheBossWaveBringsTheNextLackeyWaveAndTheUnitsCheerUntilItStarts()
	{
		// At LackeyWave 2 the kill shows no card. The unit cheers at once and keeps cheering until
		// the frame after the boss is destroyed. At that point the next boss stands at 3 with 100
		// HP, with LackeyWave 3 and Wave 1.
		PlayerPrefs.SetInt("LackeyWave", 2);
		BattleScene.Make(50);
		Animator unit = BattleScene.Unit("MeleeArmy", "XML/Army/Melee/Melee1.xml", -3).GetComponent<Animator>();
		Player.Frame();
		BattleScene.Boss.GetComponent<BossController>().reduceHP(100);
		Assert.True(unit.GetBool("Win"));
		WaitUntil(() => BattleScene.Boss == null, 6);
		Assert.True(unit.GetBool("Win"));
		Player.Frame();
		Assert.False(unit.GetBool("Win"));
		GameObject next = GameObject.FindGameObjectWithTag("Boss");
		Assert.Equal(3f, next.transform.position.x);
		Assert.Equal(100, next.GetComponent<BossController>().hp);
		Assert.Equal(3, GameData.GetInstance().GetLackeyWave());
		Assert.Equal(1, GameData.GetInstance().GetWave());
	}

	[Fact]
	public void AKillInTheBossWaveStartsTheNextWaveWithTheNextThemesMonster()
	{
		// LackeyWave 5 with Wave 3 is the boss wave. After the card tap, the next boss has 200 HP,
		// the theme is 2, LackeyWave is back to 1 and Wave is 4.
		PlayerPrefs.SetInt("LackeyWave", 5);
		PlayerPrefs.SetInt("Wave", 3);
		BattleScene.Make(50).GetComponent<BossController>().reduceHP(100);
		WaitUntil(() => GameObject.Find("Card(Clone)") != null, 5);
		Player.Wait(2);
		Player.Tap("Card(Clone)");
		WaitUntil(() => BattleScene.Boss == null, 3);
		Player.Frame();
		Assert.Equal(200, GameObject.FindGameObjectWithTag("Boss").GetComponent<BossController>().hp);
		Assert.Equal(2, ScrollBackGround.GetInstance().GetCurrentTheme());
		Assert.Equal(1, GameData.GetInstance().GetLackeyWave());
		Assert.Equal(4, GameData.GetInstance().GetWave());
	}

	[Fact]
	public void TheAlbumKeepsAKilledBossAgeOnlyWhenItsCardShows()
	{
		PlayerPrefs.SetInt("LackeyWave", 2);
		// At LackeyWave 2 no card shows and the age of 80 is not stored. At LackeyWave 5 the same
		// kill stores it at once, inside the reduceHP call.
		BattleScene.Make(80).GetComponent<BossController>().reduceHP(100);
		Player.Wait(6);
		Assert.Equal(0, GameData.GetInstance().GetBossAge(1));
		PlayerPrefs.SetInt("LackeyWave", 5);
		BattleScene.MakeBoss(80);
		Player.Frame();
		BattleScene.Boss.GetComponent<BossController>().reduceHP(100);
		Assert.Equal(80, GameData.GetInstance().GetBossAge(1));
	}

	[Fact]
	public void LowerLackeyWavesScatterPickupsThatFlyToTheCoinIcon()
	{
		// A fixed seed makes the scattered pickups repeatable. With a drop reward of 15, coins and
		// money together come to 15 once all pickups have landed.
		UnityEngine.Random.seed = 7;
		BattleScene.Make(50);
		PetSkillData.GetInstance().upgradeMonsterDropReward = 15;
		Kill(2);
		Player.Wait(4);
		Assert.Null(GameObject.Find("Card(Clone)"));
		Assert.Equal(1, calls);
		Player.Wait(2);
		Assert.Equal(15, GameData.GetInstance().GetCoin() + GameData.GetInstance().GetMoney());
		Assert.Null(GameObject.Find("MonsterMeatReward(Clone)"));
	}
}

public class TrapTests : GameTest
{
	/// <summary>
	/// Builds a battle with the Trap prefab and a TrapAnimation object. The test chooses its
	/// biggest flag and gives it an age of 64.
	/// </summary>
	static TrapAnimation Trap(bool biggest)
	{
		BattleScene.Make(50);
		UnityEngine.Object.Instantiate(Resources.Load("Prefab/UIAnimation/Trap"));
		TrapAnimation animation = new GameObject("TrapAnimation").AddComponent<TrapAnimation>();
		animation.isBigestMonster = biggest;
		animation.bossAge = 64;
		return animation;
	}

	[Fact]
	public void TheTrapClosesThenTheAgeCardSpinsUpAndFliesToTheAlbum()
	{
		TrapAnimation animation = Trap(true);
		Player.Frame();
		Assert.InRange(GameObject.Find("Trap(Clone)").transform.localScale.y, 0f, 0.01f);
		// The music is at half volume while the trap plays and back at 1 once the animation object
		// is gone.
		Assert.Equal(0.5f, BGMusic.getInstance().audio.volume);
		WaitUntil(() => GameObject.Find("LockLeft").transform.position.x >= 0, 3);
		Assert.Equal(1f, GameObject.Find("Trap(Clone)").transform.localScale.y);
		Assert.Equal(0f, GameObject.Find("LockRight").transform.position.x);
		Player.Wait(0.1f);
		Assert.True(GameObject.Find("LockParticle").GetComponent<ParticleSystem>().isPlaying);
		WaitUntil(() => GameObject.Find("Card(Clone)") != null, 2);
		Assert.False(GameObject.Find("Trap(Clone)").renderer.enabled);
		Assert.Equal(1f, GameObject.Find("TrapDim").GetComponent<SpriteRenderer>().color.a, 1);
		Assert.Equal("AGE 64M", Text("Card(Clone)/MonsterAge"));
		Player.Wait(1.5f);
		Assert.Equal(1f, GameObject.Find("Card(Clone)").transform.localScale.x);
		// The theme is still 1 at 1.5 s into the card's display and switches to 2 a second later.
		Assert.Equal(1, ScrollBackGround.GetInstance().GetCurrentTheme());
		Player.Wait(1);
		Assert.Equal(2, ScrollBackGround.GetInstance().GetCurrentTheme());
		Player.Wait(1);
		Assert.Null(GameObject.Find("Card(Clone)"));
		Assert.True(animation == null);
		Assert.Equal(1f, BGMusic.getInstance().audio.volume);
		Assert.Equal(500, GameData.GetInstance().GetCoin());
	}

	[Fact]
	public void OtherwiseADrumstickCardPaysItsRandomReward()
	{
		Trap(false);
		WaitUntil(() => GameObject.Find("Card(Clone)") != null, 4);
		string reward = SpriteName("Card(Clone)/Trap");
		Assert.Equal("DrumsticksCard_3", SpriteName("Card(Clone)/CardName"));
		Player.Wait(4);
		// The reward sprite name ends in an index into the coin table, so a reward of
		// DrumsticksReward_2 must pay 3000.
		int index = int.Parse(reward.Replace("DrumsticksReward_", ""));
		Assert.Equal(new[] { 500, 1000, 3000, 5000, 1000 }[index], GameData.GetInstance().GetCoin());
	}
}
