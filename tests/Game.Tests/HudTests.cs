/*
 * Checks the battle HUD against the vehicle's own state. Tests either start a battle from the menu
 * or load the training scene directly. The checks cover speed, height, missile count and reload,
 * gun overheat, lock progress, markers, the kill effect, the kill camera, the warnings, the
 * leaders board and the end banner. Plane, Hud and Enemy are looked up again on every use, so they
 * follow whichever objects exist in that frame. Play clicks Play and then a mission item, using
 * ClickTraining for the training, and waits 300 frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The battle HUD of the gui scene: the aircraft's readouts, the target markers, the banner, the kill camera, the leaders board.</summary>
    public class HudTests : GameHost
    {
        private static VehShip Plane => GameMode.instance.GlobalPlayer.Vehicle;

        private static HudSystemController Hud => Object.FindObjectOfType<HudSystemController>();

        /// <summary>
        /// Returns the first ship that is neither the player's nor named Wingman; once that ship is
        /// killed, this may return another ship.
        /// </summary>
        private static VehShip Enemy => Object.FindObjectsOfType<VehShip>().First(v => v != Plane && v.name != "Wingman");

        private void Play(string item)
        {
            Run("frames 3", "click Canvas/PlayerBar/Play");
            if (item == "Training")
            {
                ClickTraining();
            }
            else
            {
                Run("click Canvas/PlayGame/" + item);
            }
            Run("frames 300");
        }

        /// <summary>
        /// True when the camera points within one degree of the direction to Enemy.
        /// </summary>
        private static bool FacesEnemy() => Vector3.Angle(Camera.main.transform.forward, Enemy.transform.position - Camera.main.transform.position) < 1f;

        [Fact]
        public void AircraftHudShowsSpeedHeightGunHeatMissilesAndLockProgress()
        {
            Engine.LoadScene("01_Training");
            GameObject.Find("Mission").SetActive(false);
            GameObject.Find("Tutorial").SetActive(false);
            Run("frames 3");
            var hud = Hud._hudAcircrafthud;
            // The height text is the vehicle's height times 1.5, rounded; a height of 100 reads
            // 150.
            Assert.Equal(Mathf.RoundToInt(Plane.vehHeight * 1.5f).ToString(), hud._heightText.text);
            Assert.Equal("4", hud.MissilesReloading._countText.text);
            // Allows up to 60 frames for a lock. Until then the special weapon crosshair stays
            // hidden, and its ready fill follows GetSpecialWeaponReadyProcent within 0.05.
            for (var i = 0; i < 60 && !Plane.AnyTargetLocked(); i++)
            {
                Assert.False(hud.SpecialWeaponCrosshair.gameObject.activeSelf);
                Run("frames 1");
                Assert.Equal(Plane.GetSpecialWeaponReadyProcent(), hud.SpecialWeaponReadyStatus.fillAmount, 0.05f);
            }
            Assert.Equal(Plane.speedInMetrics.ToString(), hud._speedText.text);
            Assert.True(hud.SpecialWeaponCrosshair.gameObject.activeSelf);

            // Firing one missile takes the count from 4 to 3 and restarts the reload fill near
            // zero.
            Run("click Controls/Missiles", "frames 1");
            Assert.Equal("3", hud.MissilesReloading._countText.text);
            Assert.True(hud.MissilesReloading._reloadFill.fillAmount < 0.1f);
            Run("frames 30");
            Assert.Equal(Plane.Vehicle_GetSecondaryReloading(1), hud.MissilesReloading._reloadFill.fillAmount, 0.05f);

            // A held touch at 1100,100 is expected to fire the gun. The overheat bar appears at
            // once, its text only after 120 more frames, and the bar hides 200 frames after
            // release.
            Run("touch 1100 100", "frames 10");
            Assert.True(hud.Overheat.gameObject.activeSelf);
            Assert.Equal(Plane.Vehicle_GetPrimaryOverheat(1), hud.Overheat.fillAmount, 0.05f);
            Assert.False(hud.OverheatText.gameObject.activeSelf);
            Run("frames 120");
            Assert.True(hud.OverheatText.gameObject.activeSelf);
            Run("release", "frames 200");
            Assert.False(hud.Overheat.gameObject.activeSelf);
        }

        [Fact]
        public void MarkersShowEnemiesRedAndTheWingmanGreenWhileOnScreenAndLeaveWithTheirTargetWhoseKillShowsTheKillEffect()
        {
            Play("Survival");
            var effect = Hud._hudAcircrafthud._killEffect;
            Assert.False(effect.gameObject.activeSelf);
            var markers = Find<bl_HudManager>("Hud/Markers");
            var enemy = markers.GetWidgetByTarget(Enemy.gameObject).hud;
            Assert.Equal(Color.red, enemy.GetImage().color);
            Assert.EndsWith(" m", enemy.transform.Find("Distance").GetComponent<UnityEngine.UI.Text>().text);
            // The player's own plane has a widget, but that widget is not shown.
            Assert.False(markers.GetWidgetByTarget(Plane.gameObject).hud.gameObject.activeSelf);

            var wingman = GameObject.Find("Wingman");
            var ally = markers.GetWidgetByTarget(wingman).hud;
            // 200 units ahead of the nose puts the wingman on screen; 200 units behind hides his
            // marker, while the enemy's marker at 300 units behind stays shown.
            wingman.transform.position = Plane.transform.position + Plane.transform.forward * 200f;
            Run("frames 2");
            Assert.True(ally.gameObject.activeSelf);
            Assert.Equal(Color.green, ally.GetImage().color);
            wingman.transform.position = Plane.transform.position - Plane.transform.forward * 200f;
            Enemy.transform.position = Plane.transform.position - Plane.transform.forward * 300f;
            Run("frames 2");
            Assert.False(ally.gameObject.activeSelf);
            Assert.True(enemy.gameObject.activeSelf);

            // Kept before the damage, because Enemy picks another ship once this one is gone.
            var killed = Enemy.gameObject;
            killed.GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
            Run("frames 2");
            // The dead target loses its widget. The kill effect shows its name without the (Clone)
            // suffix and closes within 60 frames.
            Assert.Null(markers.GetWidgetByTarget(killed));
            Assert.False(enemy.gameObject.activeSelf);
            Assert.True(effect.gameObject.activeSelf);
            Assert.Equal(killed.name.Replace("(Clone)", ""), effect._itemName.text);
            Run("frames 60");
            Assert.False(effect.gameObject.activeSelf);
        }

        [Fact]
        public void SurvivalDeathTurnsTheKillCameraToTheKillerAndShowsTheFailedBanner()
        {
            Play("Survival");
            // The enemy is made to target the plane before the lethal damage, and the kill camera
            // then follows that enemy and keeps facing it.
            Enemy._vehicleTarget = Plane.gameObject;
            Plane.ApplyDamageOffline(1e5f, "M61");
            Run("frames 2");
            Assert.True(Hud._killCamera.gameObject.activeSelf);
            Assert.Same(Enemy.gameObject, Hud._killCamera.PhotonView.gameObject);
            Assert.False(Hud._hudAcircrafthud.gameObject.activeSelf);
            Assert.True(FacesEnemy());

            Run("frames 30");
            Assert.True(FacesEnemy());
            Assert.Equal("Mission failed", Shown("Hud/WinStatus/_missioNStatusText"));
        }

        [Fact]
        public void LowFlightWarnsAndOutsideTheMapTheCountdownEndsInACrash()
        {
            Play("Survival");
            var hud = Hud._hudAcircrafthud;
            Assert.False(hud.AltirudeWarningText.gameObject.activeSelf);
            // At height 38, only the low altitude warning shows.
            Plane.transform.position = new Vector3(0f, 38f, -300f);
            Run("frames 2");
            Assert.True(hud.AltirudeWarningText.gameObject.activeSelf);
            Assert.False(hud.OutOfMapWarningText.gameObject.activeSelf);

            // This point is outside the battle area. After 30 frames the countdown reads 9.00 s,
            // and 275 frames later the plane is dead.
            Plane.transform.position = new Vector3(0f, 150f, -1500f);
            Run("frames 30");
            Assert.True(hud.OutOfMapWarningText.gameObject.activeSelf);
            Assert.Equal("Return to the battle area: 9.00 s", hud.OutOfMapWarningText.text);
            Assert.False(Plane.Vehicle_GetDeathStatus());
            Run("frames 275");
            Assert.True(Plane.Vehicle_GetDeathStatus());
        }

        [Fact]
        public void RespawnClosesTheKillCameraTheLeadersBoardCountsKillAndDeathAndTheExitShowsTheWinBanner()
        {
            Play("Training");
            Enemy._vehicleTarget = Plane.gameObject;
            Plane.ApplyDamageOffline(1e5f, "M61");
            Run("frames 2");
            Assert.True(Hud._killCamera.gameObject.activeSelf);
            // In the training the plane respawns within 100 frames: it is alive, the kill camera
            // is closed and the plane has no parent.
            Run("frames 100");
            Assert.False(Plane.Vehicle_GetDeathStatus());
            Assert.False(Hud._killCamera.gameObject.activeSelf);
            Assert.Null(Plane.transform.parent);

            Enemy.GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
            Run("click Leaders/Show", "frames 70");
            // The local user's row, named 100000, counts one kill and one death.
            Assert.Equal(Social.localUser.userName, Shown("Leaders/DM/Grid/100000/_name"));
            Assert.Equal("1", Shown("Leaders/DM/Grid/100000/_frags"));
            Assert.Equal("1", Shown("Leaders/DM/Grid/100000/_deaths"));
            Assert.Equal("1", Shown("Leaders/PlayerCount"));

            // Escape opens the exit box, and accepting it ends the training with the win banner.
            Run("key Escape", "click Hud/ExitBox/Box/Accept", "frames 30");
            Assert.Equal("Mission completed", Shown("Hud/WinStatus/_missioNStatusText"));
        }
    }
}
