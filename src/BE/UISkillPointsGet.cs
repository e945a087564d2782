/*
 * Runs a dialog for getting skill points. The static Show reaches the dialog through the instance
 * recorded in Start, so Show works only after this object has been active once. Escape and Cancel
 * hide the dialog, and OK quits the application. ShowAds plays an ad from the scene's ads
 * component when any campaign is ready, then adds one skill point to the scene's points collector
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
    public class UISkillPointsGet : MonoBehaviour
    {
        private static UISkillPointsGet instance;

        public Image Dialog;

        private void Start()
        {
            instance = this;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Hide();
            }
        }

        public void OnButtonOk()
        {
            Application.Quit();
        }

        public void OnButtonCancel()
        {
            gameObject.SetActive(false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void _Show()
        {
            // Centres the dialog in its parent before showing it, undoing any earlier move.
            gameObject.transform.localPosition = Vector3.zero;

            gameObject.SetActive(true);
        }

        public static void Show()
        {
            // Throws if Start has not run yet, because instance is still null then.
            instance._Show();
        }

        public void ShowAds()
        {
            AdsBehaviour ads = FindObjectOfType<AdsBehaviour>();
            if (ads != null)
            {
                if (ads.AnyCampingIsReady())
                {
                    ads.ShowAds(false, false);
                    SkillSystemPointsCollector sc = FindObjectOfType<SkillSystemPointsCollector>();
                    if (sc != null)
                    {
                        sc.SkillPoints++;
                    }
                }
                else
                {
                    Debug.LogError("Not ready campings..");
                }
            }
            else
            {
                Debug.LogError("No ads");
            }
        }
    }
}
