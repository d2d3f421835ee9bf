using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The scripts keep static state, so the tests run one at a time, each from a freshly loaded menu.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        Console.SetOut(output);
        Random.InitState(1);
        AudioControl.enableSound = true;
        GameManagerControl.mapIndex = 1;
        Advertisement.result = ShowResult.Finished;
        PlayerPrefs.SetInt("unlock1", 0);
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            Input.Release(key);
        Host.Start();
    }

    public void Dispose() => Console.SetOut(console);

    static MenuStartControl Menu => Object.FindObjectsOfType<MenuStartControl>()[0];
    static GameManagerControl Game => GameManagerControl.Instance;
    static EnemyControl[] Enemies => Object.FindObjectsOfType<EnemyControl>();

    int Said(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    /// <summary>Taps the fighter's button in the menu; after one frame the fighter and the wave exist.</summary>
    static PlayerControl Play(string select = "selectnv1")
    {
        Host.Do("click", select);
        Engine.Step();
        return PlayerControl.Instance;
    }

    /// <summary>The game with its fighter started and the wave taken away.</summary>
    static PlayerControl Arena(string select = "selectnv1")
    {
        PlayerControl fighter = Play(select);
        foreach (EnemyControl enemy in Enemies)
            Object.Destroy(enemy.gameObject);
        Engine.Step();
        return fighter;
    }

    /// <summary>An enemy from the game's own list, placed at x.</summary>
    static T Spawn<T>(float x) where T : EnemyControl
    {
        GameObject enemy = Object.Instantiate(Game.Enemy.First(e => e.GetComponent<T>() != null));
        enemy.transform.position = new Vector2(x, 0);
        return enemy.GetComponent<T>();
    }

    static void RunUntil(Func<bool> done, float seconds = 5)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
            Engine.Step();
        Assert.True(done());
    }

    static void ClearWaves()
    {
        for (int wave = 0; wave < 3; wave++)
        {
            foreach (EnemyControl enemy in Enemies)
                enemy.hit(99, Vector3.zero);
            Engine.Run(0.6f);
        }
    }

    [Fact]
    public void OpeningSetsUpTheSdkAndAdsOnceAndPlaysTheMusic()
    {
        typeof(MenuStartControl).GetField("count", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        output.GetStringBuilder().Clear();
        Host.Start();
        Host.Start();
        Assert.Equal(1, Said("[android] com.firebase.client.core.Core.init(com.unity3d.player.UnityPlayer.currentActivity)"));
        Assert.Equal(1, Said("[ad] initialize"));
        Assert.True(Advertisement.IsReady());
        Assert.Equal("6", Menu._sound.spriteName);
        Assert.True(AudioControl.Instance.music.isPlaying);
        Assert.Equal("bg", AudioControl.Instance.music.clip.name);
    }

    [Fact]
    public void PlayOpensAndCloseSelectPlayShutsTheFighterPanel()
    {
        Host.Do("click", "Play");
        Assert.True(Menu.plSlnv.activeSelf);
        Host.Do("click", "CloseSelectPlay");
        Assert.False(Menu.plSlnv.activeSelf);
    }

    [Fact]
    public void FirstFighterStartsTheGame()
    {
        PlayerControl fighter = Play();
        Assert.Equal("PlayGame", Engine.scene);
        Assert.IsType<GokuMiniControl>(fighter);
    }

    [Fact]
    public void FinishedVideoUnlocksTheSecondFighter()
    {
        Host.Do("click", "selectnv2");
        Assert.True(Menu.ShowAds.activeSelf);
        Host.Do("click", "CloseShowAds");
        Assert.False(Menu.ShowAds.activeSelf);
        Host.Do("click", "selectnv2");
        Host.Do("click", "ClickShowAds");
        Assert.Equal(1, PlayerPrefs.GetInt("unlock1"));
        Assert.False(Menu.ShowAds.activeSelf);
        Assert.IsType<GokuSilverControl>(Play("selectnv2"));
        Assert.Equal("6009", Game.ava.spriteName);
    }

    [Fact]
    public void SkippedVideoLeavesTheSecondFighterLocked()
    {
        Advertisement.result = ShowResult.Skipped;
        Host.Do("click", "selectnv2");
        Host.Do("click", "ClickShowAds");
        Assert.Equal(0, PlayerPrefs.GetInt("unlock1"));
        Assert.True(Menu.ShowAds.activeSelf);
        Host.Do("click", "selectnv2");
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void SoundTogglesMusicEffectsAndIcon()
    {
        Host.Do("click", "Sound");
        Assert.Equal("7", Menu._sound.spriteName);
        Assert.False(AudioControl.Instance.music.isPlaying);
        output.GetStringBuilder().Clear();
        Host.Do("click", "Play");
        Assert.Equal(0, Said("[sound]"));
        Host.Do("click", "Sound");
        Assert.Equal("6", Menu._sound.spriteName);
        Assert.True(AudioControl.Instance.music.isPlaying);
    }

    [Fact]
    public void RateAndMoreGameOpenTheirStorePages()
    {
        Host.Do("click", "Rate");
        Host.Do("click", "MoreGame");
        Assert.Equal(1, Said("[url] https://play.google.com/store/apps/details?id=com.example.fightgame"));
        Assert.Equal(1, Said("[url] https://play.google.com/store/apps/details?id=com.example.moregames"));
    }

    [Fact]
    public void MapStartPlacesTheFighterAndTheFirstWaveOffScreen()
    {
        PlayerControl fighter = Play();
        Assert.Equal("6040", Game.ava.spriteName);
        Assert.Same(Game._hp, fighter.hpbar);
        Assert.Same(Game._mana, fighter.manabar);
        EnemyControl enemy = Assert.Single(Enemies);
        Assert.IsType<Enemy1Control>(enemy);
        Assert.InRange(Math.Abs(enemy.transform.position.x), 5.1f, 5.4f);
    }

    [Fact]
    public void MovingRunsFacesAndStaysOnScreen()
    {
        PlayerControl fighter = Arena();
        Host.Do("press", "Right");
        Engine.Run(0.5f);
        Assert.Equal(PlayerControl.status.run, fighter._stt);
        Assert.InRange(fighter.transform.position.x, 1.4f, 1.6f);
        Host.Do("release", "Right");
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
        Host.Do("click", "MoveLeft");
        Engine.Run(4);
        Assert.Equal(180, fighter.transform.eulerAngles.y);
        Assert.Equal(-4.5f, fighter.transform.position.x, 3);
        Host.Do("click", "OutMove");
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
    }

    [Fact]
    public void JumpRisesAndLands()
    {
        PlayerControl fighter = Arena();
        Host.Do("tap", "Up");
        Engine.Run(0.2f);
        Assert.True(fighter._isJumping);
        Assert.True(fighter.transform.position.y > 0.5f);
        Engine.Run(1.5f);
        Assert.False(fighter._isJumping);
        Assert.Equal(0, fighter.transform.position.y, 2);
    }

    [Fact]
    public void AttackHitsTheEnemyAheadGivesManaAndShakes()
    {
        PlayerControl fighter = Arena();
        fighter._mana = 0;
        EnemyControl enemy = Spawn<Enemy1Control>(0.6f);
        EnemyControl behind = Spawn<Enemy1Control>(-2.5f);
        Host.Do("tap", "Space");
        Host.Do("tap", "Space");
        Engine.Run(0.2f);
        Assert.Equal(1, Said("[sound] PlayAttack"));
        Assert.Equal(enemy.hp - 1, enemy._hp);
        Assert.Equal(behind.hp, behind._hp);
        Assert.Equal(0.2f, fighter._mana, 3);
        Assert.Equal(0.2f / fighter.mana, Game._mana._var.fillAmount, 3);
        Assert.NotEqual(0, Camera.main.transform.position.x);
        Engine.Run(0.3f);
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
    }

    [Fact]
    public void ManaStopsAtItsMaximum()
    {
        PlayerControl fighter = Arena();
        fighter._mana = fighter.mana - 0.1f;
        Spawn<Enemy1Control>(0.6f);
        Host.Do("tap", "Space");
        Engine.Run(0.2f);
        Assert.Equal(fighter.mana, fighter._mana);
    }

    [Fact]
    public void FirstFighterSkillFreezesThenBeamsEveryEnemyOnItsLine()
    {
        PlayerControl fighter = Arena();
        EnemyControl near = Spawn<Enemy1Control>(2), far = Spawn<Enemy1Control>(4);
        Host.Do("tap", "Z");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(fighter.mana - 1, fighter._mana);
        Assert.Equal(PlayerControl.status.skill, fighter._stt);
        Engine.Run(1.2f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(near.hp - 1, near._hp);
        Assert.Equal(far.hp - 1, far._hp);
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
    }

    [Fact]
    public void SkillIsRefusedUnderOneMana()
    {
        PlayerControl fighter = Arena();
        fighter._mana = 0.9f;
        Host.Do("tap", "Z");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.9f, fighter._mana);
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
    }

    [Fact]
    public void SecondFighterDashesAndHitsEachEnemyOnce()
    {
        PlayerPrefs.SetInt("unlock1", 1);
        PlayerControl fighter = Arena("selectnv2");
        EnemyControl enemy = Spawn<Enemy4Control>(2);
        enemy.hp = 20;
        Host.Do("tap", "Z");
        Engine.Run(1.2f);
        Assert.Equal(15, enemy._hp);
        Assert.True(fighter.transform.position.x > 3);
        Assert.Equal(PlayerControl.status.idle, fighter._stt);
    }

    [Fact]
    public void BeingHitLowersHpAndAtZeroShowsTheLosePanel()
    {
        PlayerControl fighter = Arena();
        Spawn<Enemy1Control>(0.7f);
        RunUntil(() => fighter._hp < fighter.hp);
        Assert.Equal(fighter.hp - 1, fighter._hp);
        Assert.Equal((fighter.hp - 1) / fighter.hp, Game._hp._var.fillAmount, 3);
        Assert.Equal(PlayerControl.status.hit, fighter._stt);
        fighter._hp = 1;
        RunUntil(() => Game.GO.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Said("[ad] interstitial"));
    }

    [Fact]
    public void NoDamageWhileInASkill()
    {
        PlayerControl fighter = Arena();
        Host.Do("tap", "Z");
        fighter.hit(5, Vector3.zero);
        Assert.Equal(fighter.hp, fighter._hp);
    }

    [Fact]
    public void MeleeEnemyChasesIntoReachAndStrikes()
    {
        PlayerControl fighter = Arena();
        EnemyControl enemy = Spawn<Enemy3Control>(3);
        Engine.Step();
        Assert.Equal(EnemyControl.status.runtoplay, enemy.stt);
        RunUntil(() => enemy.stt == EnemyControl.status.attack);
        Assert.InRange(enemy.transform.position.x - fighter.transform.position.x, 0, 0.9f);
        RunUntil(() => fighter._hp < fighter.hp, 1);
    }

    [Fact]
    public void Enemy4LeapsFromFarAway()
    {
        PlayerControl fighter = Arena();
        fighter.transform.position = new Vector2(-1, 0);
        Random.InitState(2);
        EnemyControl enemy = Spawn<Enemy4Control>(4.5f);
        Engine.Run(0.3f);
        Assert.True(enemy.transform.position.y > 0.5f);
        Assert.True(enemy.transform.position.x < 4.4f);
    }

    [Fact]
    public void RangedEnemyShootsAndTheBulletHurtsOnceThenGoesBackToThePool()
    {
        PlayerControl fighter = Arena();
        fighter.transform.position = new Vector2(-3, 0);
        EnemyControl enemy = Spawn<Enemy5Control>(4.5f);
        RunUntil(() => Object.FindObjectsOfType<BulletEnemyControl>().Length == 1);
        BulletEnemyControl bullet = Object.FindObjectsOfType<BulletEnemyControl>()[0];
        Assert.True(bullet._rig.velocity.x < 0);
        RunUntil(() => fighter._hp < fighter.hp);
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(fighter.hp - 1, fighter._hp);

        Transform again = PoolManager.Pools["game"].Spawn("bulletEnemy");
        Assert.Same(bullet.transform, again);
        again.position = new Vector2(4, 0);
        bullet.Init(new Vector2(6, 0), 1);
        RunUntil(() => !bullet.gameObject.activeSelf, 1);
        enemy.hit(1, Vector3.zero);
        Assert.Equal(enemy.hp - 1, enemy._hp);
    }

    [Fact]
    public void HitEnemyShowsItsBarIsKnockedBackAndDiesAtZero()
    {
        PlayerControl fighter = Arena();
        EnemyControl enemy = Spawn<Enemy1Control>(0.6f);
        Host.Do("tap", "Space");
        RunUntil(() => enemy._hp < enemy.hp);
        Assert.Single(Object.FindObjectsOfType<AutoDespawn>());
        Assert.Equal(EnemyControl.status.hit, enemy.stt);
        Assert.True(enemy._rig.velocity.x > 0);
        hpEControl bar = enemy.hpBar.GetComponent<hpEControl>();
        Engine.Step();
        Assert.Equal((enemy.hp - 1) / enemy.hp, bar._nar.fillAmount, 3);
        Assert.Equal(Game.ChangeToUIPos(enemy._posHp.position).x, bar.transform.position.x, 1);
        Engine.Run(1);
        Assert.Null(enemy.hpBar);
        Assert.False(bar.gameObject.activeSelf);

        enemy._hp = 1;
        enemy.hit(1, fighter.transform.position);
        Assert.Equal(EnemyControl.status.die, enemy.stt);
        Assert.Equal(LayerMask.NameToLayer("nothing"), enemy.gameObject.layer);
        Engine.Run(0.6f);
        Assert.DoesNotContain(enemy, Enemies);
    }

    [Fact]
    public void EnemyAtTheScreenEdgeIsLaunchedBackAndRecoversOnLanding()
    {
        PlayerControl fighter = Arena();
        fighter.transform.position = new Vector2(3.8f, 0);
        EnemyControl enemy = Spawn<Enemy1Control>(4.4f);
        Host.Do("tap", "Space");
        RunUntil(() => enemy.stt == EnemyControl.status.hitfinal, 1);
        Engine.Run(0.2f);
        Assert.True(enemy.transform.position.y > 0.3f);
        Assert.True(enemy._rig.velocity.x < 0);
        RunUntil(() => enemy.stt != EnemyControl.status.hitfinal, 2);
        Assert.Equal(0, enemy.transform.position.y, 2);
    }

    [Fact]
    public void ClearedWavesLoadTheNextAndThenTheWinPanel()
    {
        Play();
        Assert.Single(Enemies);
        foreach (EnemyControl enemy in Enemies)
            enemy.hit(99, Vector3.zero);
        Engine.Run(0.6f);
        Assert.Equal(2, Enemies.Length);
        ClearWaves();
        Assert.True(Game.Win.activeSelf);
        Assert.True(Game.ButtonNextl.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Said("[ad] interstitial"));
    }

    [Fact]
    public void DeadEnemyIgnoresHitsAndIsCountedOnce()
    {
        Play();
        Assert.Single(Enemies)._hp = 1;
        EnemyControl first = Enemies[0];
        first.hit(1, Vector3.zero);
        first.hit(1, Vector3.zero);
        Assert.Equal(0, first._hp);
        Assert.Equal(3, Enemies.Length);
        Enemies.First(e => e != first).hit(99, Vector3.zero);
        Assert.Equal(3, Enemies.Length);
    }

    [Fact]
    public void NextMapButtonIsHiddenFromMapSix()
    {
        GameManagerControl.mapIndex = 6;
        Play();
        ClearWaves();
        Assert.True(Game.Win.activeSelf);
        Assert.False(Game.ButtonNextl.activeSelf);
    }

    [Fact]
    public void ReplayNextMapAndHome()
    {
        GameManagerControl.mapIndex = 2;
        Play();
        Host.Do("click", "replay");
        Engine.Step();
        Assert.Equal(2, GameManagerControl.mapIndex);
        Assert.Equal(new[] { "Enemy1Control", "Enemy2Control" }, Enemies.Select(e => e.GetType().Name).OrderBy(n => n));
        Host.Do("click", "Mext");
        Engine.Step();
        Assert.Equal(3, GameManagerControl.mapIndex);
        Assert.All(Enemies, e => Assert.IsType<Enemy3Control>(e));
        Host.Do("click", "Home");
        Assert.Equal("menu", Engine.scene);
        Assert.Equal(1, GameManagerControl.mapIndex);
    }
}
