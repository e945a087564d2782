// The tournament's part of the scene table: the create-game page's tournament options (aircraft, gun and missile
// arrows, shown while their toggle is on; the toggles show only in tournament builds), and the event shop's plane and gun.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void RegisterTournament()
    {
        Engine.RegisterPrefab("Mig29", () => PlaneModelPrefab("Mig29"));
        Engine.RegisterPrefab("GSh30", () => WeaponPrefab("GSh30", "Bullet", new Vector3(0f, 0f, 6f), 15f, 20f, 0.15f, 0, 0.07f));
    }

    private static void TournamentScreens(MainMenuUiCreateGame page)
    {
        var options = Add("TournamentOptionsPanel", page.transform, typeof(RectTransform)).AddComponent<MainMenuUiTournamentOptions>();
        options.AircraftArrowButton = Arrows(options.transform, "Aircraft");
        options.GunArrowButton = Arrows(options.transform, "Gun");
        options.MissilesArrowButton = Arrows(options.transform, "Missiles");
        options.AicraftImage = Add("Icon", options.AircraftArrowButton.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        options.GunImage = Add("Icon", options.GunArrowButton.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        options.MissilesImage = Add("Icon", options.MissilesArrowButton.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        options.gameObject.SetActive(false);
        page._tournamentOptionToggle.onValueChanged.AddListener(options.gameObject.SetActive);
        page._tournamentEnabledToggle.gameObject.AddComponent<MainMenuUiStatusByTournament>();
        page._tournamentOptionToggle.gameObject.AddComponent<MainMenuUiStatusByTournament>();
    }
}
