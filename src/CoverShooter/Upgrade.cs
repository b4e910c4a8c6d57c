/*
 * Runs the upgrade screen, where guns, launchers, jackets and health items are shown as rotatable
 * 3D models, one category at a time. The field `showing` names the active category, and each
 * category keeps its own index into a model array and a matching description array. Guns are
 * locked or unlocked through a stored bool array, where true means locked, and can be unlocked
 * with coins or with rewarded videos counted per gun. The other three categories are consumables
 * bought for coins and stored as counts through GameManager. On enable, some buttons stay blocked
 * for one second, and choosing an unlocked gun leads into OnPlayClick, which starts the selected
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoverShooter
{
    public class Upgrade : MonoBehaviour
    {
        public Canvas rendercanvas;
        public Camera cam;
        public Text availablecoins;
        public GameObject gunstrip, launcherstrip, jacketstrip, healthstrip, lockbtn, unlockbtn;
        public GameObject guncostdisp;
        public GameObject[] UpgradeWeapon, UpgradeLauncher, UpgradeJacket, UpgradeHealth;
        public Transform range, accuracy, stability;
        public Text status, guncost, gundescription, gname, inbuyrsel;
        public Text watchVideosToUnlockText;
        public Text dam1, dam2;

        public GameObject watchVideosToUnlockButton;

        public GameObject gunicon, launchericon, jacketicon, healthicon;

        public Sprite gun_blue, gun_green, laun_blue, laun_green, jack_blue, jack_green, health_blue, health_green;

        public GameObject IconFrame, GunDetailsBox_1, GunDetailsBox_2, TopGlow, BottomGlow;

        /// <summary>
        /// These indices are not reset in OnEnable, so the screen reopens on the last viewed item,
        /// and each one indexes both its model array and its description array.
        /// </summary>
        private int _currentgunindex, _currentmissileindex, _currentjacketindex, _currenthealthindex;
        /// <summary>
        /// Holds "guns", "launcher", "jacket", "health" or an empty string; the icon handlers use
        /// it to skip redundant switches and Update uses it to pick the model to rotate.
        /// </summary>
        private string showing;
        /// <summary>
        /// False for the first second after enabling, and the gun, play, back and cash handlers
        /// return early while it is false.
        /// </summary>
        private bool enablebtns;
        public GameObject loading;

        /// <summary>
        /// PlayerPrefsX key for an int array of 10 that counts watched videos per gun index.
        /// </summary>
        public static string WeaponsUnlockVideosPlyerprefs = "WeaponsUnlockVideosCount";

        [HeaderAttribute("Gun Description")]
        public Guns[] GunDesc;

        public Launchers[] LauncherDesc;
        public Jackets[] JacketDesc;
        public HealthBars[] HealthDesc;

        public GameObject menuext;
        public GameObject SoundObj;

        /// <summary>
        /// Assigned in Awake, so the static UnlockAllGuns can refresh the screen only when an
        /// instance exists.
        /// </summary>
        public static Upgrade Instance;

        private void Awake()
        {
            Instance = this;
            // Paired with the unsubscribe in OnDestroy, so the event never calls into a destroyed
            // screen.
            AdsManager.CoinsAddedEvent += UpdateCoinsText;
        }

        private void OnDestroy()
        {
            AdsManager.CoinsAddedEvent -= UpdateCoinsText;
        }

        public void UpdateCoinsText(int totalCoins)
        {
            availablecoins.text = totalCoins.ToString();
        }

        private void OnEnable()
        {
            enablebtns = false;
            SoundObj.SetActive(true);
            menuext.SetActive(true);
            rendercanvas.renderMode = RenderMode.WorldSpace;
            // Coins are read from GameManager again on every enable, and UpdateCoinsText keeps
            // them current while the screen is open.
            availablecoins.text = GameManager.Coins.ToString();
            loading.SetActive(false);
            EnableGuns();
            // Invoke finds the method by its string name, so renaming Ebtns without changing this
            // string leaves the buttons blocked for good.
            Invoke("Ebtns", 1f);
        }

        void Ebtns()
        {
            enablebtns = true;
        }

        public void OnGunIcnClick()
        {
            if (!enablebtns)
                return;
            // Repeated clicks on the active icon do nothing, so the slide-in tweens are not
            // replayed.
            if (showing != "guns")
            {
                EnableGuns();
                DisableJackets();
                DisableHealth();
                DisableLauncher();
            }
        }

        public void OnLaunIcnClick()
        {
            if (showing != "launcher")
            {
                DisableGuns();
                EnableLaucher();
                DisableHealth();
                DisableJackets();
            }
        }

        public void OnJackIcnClick()
        {
            if (showing != "jacket")
            {
                DisableGuns();
                DisableLauncher();
                EnableJackets();
                DisableHealth();
            }
        }

        public void OnHealthIcnClick()
        {
            if (showing != "health")
            {
                DisableGuns();
                DisableLauncher();
                DisableJackets();
                EnableHealth();
            }
        }

        public static void UnlockAllGuns()
        {
            // The array is read with default true and length 10, so unstored entries count as
            // locked; writing all false unlocks every gun.
            var weapons = PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10);
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i] = false;
            }
            PlayerPrefsX.SetBoolArray("LineOfControlWeapons", weapons);

            if (Instance)
                Instance.EnableGuns();
        }

        private void EnableGuns()
        {
            showing = "guns";
            gunstrip.SetActive(true);
            // All gun models share this parent, so turning it on or off shows or hides the whole
            // gun display at once.
            UpgradeWeapon[0].transform.parent.gameObject.SetActive(true);
            gunicon.GetComponent<Image>().sprite = gun_green;
            // Only the model at the current index stays active; all others are hidden.
            for (int i = 0; i < UpgradeWeapon.Length; i++)
            {
                if (_currentgunindex == i)
                {
                    UpgradeWeapon[i].SetActive(true);
                }
                else
                {
                    UpgradeWeapon[i].SetActive(false);
                }
            }

            // ScaleFrom with zero makes the model grow from nothing to its set size.
            iTween.ScaleFrom(UpgradeWeapon[_currentgunindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateText();
            // Resets rotation so drag and spin start from a front-facing pose.
            UpgradeWeapon[_currentgunindex].transform.eulerAngles = Vector3.zero;
            // The MoveFrom tweens slide the frame, detail boxes and glows in from local offsets
            // over half a second.
            iTween.MoveFrom(IconFrame, iTween.Hash("x", -100, "time", .5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
            iTween.MoveFrom(GunDetailsBox_1, iTween.Hash("y", 450f, "time", .5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
            iTween.MoveFrom(GunDetailsBox_2, iTween.Hash("y", 450f, "time", .5f, "easeType", iTween.EaseType.easeOutBack, "islocal", true));
            iTween.MoveFrom(TopGlow, iTween.Hash("x", -500f, "time", .5f, "easeType", iTween.EaseType.linear, "islocal", true));
            iTween.MoveFrom(BottomGlow, iTween.Hash("x", 500f, "time", .5f, "easeType", iTween.EaseType.linear, "islocal", true));
        }

        private void DisableGuns()
        {
            // Only DisableGuns clears `showing`, which is why the Enable methods for other
            // categories set `showing` after calling it.
            showing = string.Empty;
            gunstrip.SetActive(false);
            UpgradeWeapon[0].transform.parent.gameObject.SetActive(false);
            gunicon.GetComponent<Image>().sprite = gun_blue;
        }

        public void OnWatchVideoClick()
        {
            AdsManager.Instance.ShowRewardedVideo(RewardType.Unlock);
        }

        public void VideoWatchedSuccessfully()
        {
            // Each successful video adds one to the current gun's count. For example, with
            // watchVideosToUnlock 3, the third video makes the count 3, the check 3 <= 3 passes
            // and the gun's lock flag is set to false.
            var unlockAchivedVideo = PlayerPrefsX.GetIntArray(WeaponsUnlockVideosPlyerprefs, 0, 10);
            unlockAchivedVideo[_currentgunindex]++;
            PlayerPrefsX.SetIntArray(WeaponsUnlockVideosPlyerprefs, unlockAchivedVideo);

            var gun = GunDesc[_currentgunindex];
            if (gun.watchVideosToUnlock <= unlockAchivedVideo[_currentgunindex])
            {
                var weapons = PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10);
                weapons[_currentgunindex] = false;
                PlayerPrefsX.SetBoolArray("LineOfControlWeapons", weapons);
            }

            UpdateText();
        }

        private void UpdateText()
        {
            // Gun 0 is forced unlocked here only in this local copy; nothing is written back.
            var weapons = PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10);
            weapons[0] = false;
            var gun = GunDesc[_currentgunindex];
            // The stat bars are scaled along x to the gun's range, accuracy and stability values
            // over half a second.
            iTween.ScaleTo(range.gameObject, iTween.Hash("x", gun.range, "time", .5f));
            iTween.ScaleTo(accuracy.gameObject, iTween.Hash("x", gun.accuracy, "time", .5f));
            iTween.ScaleTo(stability.gameObject, iTween.Hash("x", gun.stability, "time", .5f));

            gundescription.text = gun.description;
            gname.text = gun.name;
            dam1.text = gun.damagep1;
            dam2.text = gun.damagep2;
            // A gun counts as available when its lock flag is false or its cost is 0, and then the
            // button reads SELECT with no price shown.
            if (!weapons[_currentgunindex] || gun.cost == 0)
            {
                status.text = string.Empty;
                inbuyrsel.text = "SELECT";
                lockbtn.SetActive(false);
                unlockbtn.SetActive(true);
                guncostdisp.SetActive(false);
                watchVideosToUnlockButton.SetActive(false);
            }
            else
            {
                lockbtn.SetActive(true);
                guncostdisp.SetActive(true);
                unlockbtn.SetActive(false);
                guncost.text = gun.cost.ToString();
                inbuyrsel.text = "BUY";
                status.text = string.Empty;
                if (gun.watchVideosToUnlock > 0)
                {
                    watchVideosToUnlockButton.SetActive(true);
                    // Shows the videos still needed. For example, with 5 required and 2 watched,
                    // it reads "Watch 3 videos to unlock".
                    watchVideosToUnlockText.text =
                        "Watch " + (gun.watchVideosToUnlock - PlayerPrefsX.GetIntArray(WeaponsUnlockVideosPlyerprefs, 0, 10)[_currentgunindex]) + " videos to unlock";
                }
                else
                {
                    watchVideosToUnlockButton.SetActive(false);
                }
            }
        }

        public void OnBuyrSelectClick()
        {
            if (!enablebtns)
                return;

            var weapons = PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10);
            // Forced false again so gun 0 can always be selected, and if a purchase is saved, this
            // false is written to storage too.
            weapons[0] = false;
            // Locked, paid guns go to the purchase path; any other gun is selected and the game is
            // started.
            if (weapons[_currentgunindex] && GunDesc[_currentgunindex].cost != 0)
            {
                // For example, with 500 coins and a cost of 300, the unlock is saved and 200 coins
                // remain; otherwise only a toast is shown.
                if (GameManager.Coins >= GunDesc[_currentgunindex].cost)
                {
                    weapons[_currentgunindex] = false;
                    GameManager.Coins -= GunDesc[_currentgunindex].cost;
                    PlayerPrefsX.SetBoolArray("LineOfControlWeapons", weapons);
                    UpdateText();
                    availablecoins.text = GameManager.Coins.ToString();
                }
                else
                {
                    AdsManager.Instance.ShowToast("You don't have enough coins");
                    print("no sufficent cash");
                }
            }
            else
            {
                // Stores the chosen gun in GameManager before OnPlayClick leaves this screen.
                GameManager.currentweapon = _currentgunindex;
                status.text = "Selected";
                print("current gun index is:" + _currentgunindex);
                OnPlayClick();
            }
        }

        public void OnNextGunClick()
        {
            // The index stays within 0 to 5, so UpgradeWeapon and GunDesc need at least six
            // entries.
            if (!enablebtns || _currentgunindex >= 5)
                return;
            UpgradeWeapon[_currentgunindex].SetActive(false);
            _currentgunindex++;
            UpgradeWeapon[_currentgunindex].SetActive(true);
            iTween.ScaleFrom(UpgradeWeapon[_currentgunindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateText();
            UpgradeWeapon[_currentgunindex].transform.eulerAngles = Vector3.zero;
        }

        public void OnPrevGunClick()
        {
            if (!enablebtns || _currentgunindex <= 0)
                return;
            UpgradeWeapon[_currentgunindex].SetActive(false);
            _currentgunindex--;
            UpgradeWeapon[_currentgunindex].SetActive(true);
            iTween.ScaleFrom(UpgradeWeapon[_currentgunindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateText();
            UpgradeWeapon[_currentgunindex].transform.eulerAngles = Vector3.zero;
        }

        public void EnableLaucher()
        {
            // The other categories are disabled before `showing` is set, because DisableGuns would
            // otherwise clear the new value.
            DisableGuns();
            DisableHealth();
            DisableJackets();
            launcherstrip.SetActive(true);
            showing = "launcher";
            launchericon.GetComponent<Image>().sprite = laun_green;
            UpdateMissileTexts();
            // Consumables have no lock, so the lock button is hidden and the price display is
            // shown.
            lockbtn.SetActive(false);
            guncostdisp.SetActive(true);
            UpgradeLauncher[_currentmissileindex].transform.eulerAngles = Vector3.zero;
        }

        public void DisableLauncher()
        {
            launcherstrip.SetActive(false);
            launchericon.GetComponent<Image>().sprite = laun_blue;
        }

        public void OnNextMissileClick()
        {
            // Launcher, jacket and health indices all stay within 0 to 2, so each of those arrays
            // needs at least three entries.
            if (_currentmissileindex >= 2)
                return;
            UpgradeLauncher[_currentmissileindex].SetActive(false);
            _currentmissileindex++;
            UpgradeLauncher[_currentmissileindex].SetActive(true);
            iTween.ScaleFrom(UpgradeLauncher[_currentmissileindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateMissileTexts();
            UpgradeLauncher[_currentmissileindex].transform.eulerAngles = Vector3.zero;
        }

        public void OnPrevMissileClick()
        {
            if (_currentmissileindex <= 0)
                return;
            UpgradeLauncher[_currentmissileindex].SetActive(false);
            _currentmissileindex--;
            UpgradeLauncher[_currentmissileindex].SetActive(true);
            iTween.ScaleFrom(UpgradeLauncher[_currentmissileindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateMissileTexts();
            UpgradeLauncher[_currentmissileindex].transform.eulerAngles = Vector3.zero;
        }

        public void OnBuyMissileClick()
        {
            if (GameManager.Coins >= LauncherDesc[_currentmissileindex].cost)
            {
                GameManager.Coins -= LauncherDesc[_currentmissileindex].cost;
                // Each purchase adds 3 missiles of the current type; for example, a stored 2
                // becomes 5.
                int q = GameManager.GetMissiles(_currentmissileindex);
                q = q + 3;
                GameManager.SetMissiles(_currentmissileindex, q);
                UpdateMissileTexts();
                availablecoins.text = GameManager.Coins.ToString();
            }
        }

        private void UpdateMissileTexts()
        {
            gname.text = LauncherDesc[_currentmissileindex].name;
            guncost.text = LauncherDesc[_currentmissileindex].cost.ToString();
            // For consumables, the status text shows the owned count instead of a lock state.
            status.text = GameManager.GetMissiles(_currentmissileindex).ToString();
            inbuyrsel.text = "BUY";
            gundescription.text = LauncherDesc[_currentmissileindex].description;
        }

        public void EnableJackets()
        {
            jacketstrip.SetActive(true);
            DisableGuns();
            DisableHealth();
            DisableLauncher();
            showing = "jacket";
            jacketicon.GetComponent<Image>().sprite = jack_green;
            guncostdisp.SetActive(true);
            lockbtn.SetActive(false);
            UpdateJacketTexts();
            UpgradeJacket[_currentjacketindex].transform.eulerAngles = Vector3.zero;
        }

        public void DisableJackets()
        {
            jacketstrip.SetActive(false);
            jacketicon.GetComponent<Image>().sprite = jack_blue;
        }

        public void OnNextJacketClick()
        {
            if (_currentjacketindex >= 2)
                return;
            UpgradeJacket[_currentjacketindex].SetActive(false);
            _currentjacketindex++;
            UpgradeJacket[_currentjacketindex].SetActive(true);
            iTween.ScaleFrom(UpgradeJacket[_currentjacketindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateJacketTexts();
            UpgradeJacket[_currentjacketindex].transform.eulerAngles = Vector3.zero;
        }

        public void OnPrevJacketClick()
        {
            if (_currentjacketindex <= 0)
                return;
            UpgradeJacket[_currentjacketindex].SetActive(false);
            _currentjacketindex--;
            UpgradeJacket[_currentjacketindex].SetActive(true);
            iTween.ScaleFrom(UpgradeJacket[_currentjacketindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateJacketTexts();
            UpgradeJacket[_currentjacketindex].transform.eulerAngles = Vector3.zero;
        }

        private void UpdateJacketTexts()
        {
            gname.text = JacketDesc[_currentjacketindex].name;
            guncost.text = JacketDesc[_currentjacketindex].cost.ToString();
            status.text = GameManager.GetJackets(_currentjacketindex).ToString();
            inbuyrsel.text = "BUY";
            gundescription.text = JacketDesc[_currentjacketindex].description;
        }

        public void OnBuyJacketClick()
        {
            if (GameManager.Coins >= JacketDesc[_currentjacketindex].cost)
            {
                GameManager.Coins -= JacketDesc[_currentjacketindex].cost;
                // Each purchase adds one jacket of the selected type to the stored count.
                GameManager.SetJackets(_currentjacketindex, GameManager.GetJackets(_currentjacketindex) + 1);
                UpdateJacketTexts();
                availablecoins.text = GameManager.Coins.ToString();
            }
        }

        public void EnableHealth()
        {
            healthstrip.SetActive(true);
            DisableGuns();
            DisableLauncher();
            DisableJackets();
            showing = "health";
            healthicon.GetComponent<Image>().sprite = health_green;
            guncostdisp.SetActive(true);
            lockbtn.SetActive(false);
            UpdateHealthTexts();
            UpgradeHealth[_currenthealthindex].transform.eulerAngles = Vector3.zero;
        }

        public void DisableHealth()
        {
            healthstrip.SetActive(false);
            healthicon.GetComponent<Image>().sprite = health_blue;
        }

        public void OnNextHealthClick()
        {
            if (_currenthealthindex >= 2)
                return;
            UpgradeHealth[_currenthealthindex].SetActive(false);
            _currenthealthindex++;
            UpgradeHealth[_currenthealthindex].SetActive(true);
            iTween.ScaleFrom(UpgradeHealth[_currenthealthindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateHealthTexts();
            UpgradeHealth[_currenthealthindex].transform.eulerAngles = Vector3.zero;
        }

        public void OnPrevHealthClick()
        {
            if (_currenthealthindex <= 0)
                return;
            UpgradeHealth[_currenthealthindex].SetActive(false);
            _currenthealthindex--;
            UpgradeHealth[_currenthealthindex].SetActive(true);
            iTween.ScaleFrom(UpgradeHealth[_currenthealthindex], iTween.Hash("x", 0, "y", 0, "z", 0));
            UpdateHealthTexts();
            UpgradeHealth[_currenthealthindex].transform.eulerAngles = Vector3.zero;
        }

        private void UpdateHealthTexts()
        {
            gname.text = HealthDesc[_currenthealthindex].name;
            guncost.text = HealthDesc[_currenthealthindex].cost.ToString();
            status.text = GameManager.GetHealth(_currenthealthindex).ToString();
            gundescription.text = HealthDesc[_currenthealthindex].description;
            inbuyrsel.text = "BUY";
        }

        public void OnBuyHealthClick()
        {
            if (GameManager.Coins >= HealthDesc[_currenthealthindex].cost)
            {
                GameManager.Coins -= HealthDesc[_currenthealthindex].cost;
                // Each purchase adds 3 of the current health item; when coins fall short, nothing
                // changes and no message is shown.
                int q = GameManager.GetHealth(_currenthealthindex);
                q = q + 3;
                GameManager.SetHealth(_currenthealthindex, q);
                UpdateHealthTexts();
                availablecoins.text = GameManager.Coins.ToString();
            }
        }

        public void OnPlayClick()
        {
            if (!enablebtns)
                return;
            // Silences the menu sound and hides the gun display before leaving the screen.
            SoundObj.SetActive(false);
            DisableGuns();
            // The mode string picks the path: singleplayer hosts a mission scene (for example,
            // currentlevel 3 gives "Mission3") and deducts energy, multiplayer opens the
            // multiplayer page, and any other value hosts the practice scene.
            if (ModeSelect.selectedmode == "singleplayer")
            {
                print("starting host in singleplayer mode");
                UnityEngine.Networking.NetworkManager.singleton.onlineScene = "Mission" + GameManager.currentlevel;
                UnityEngine.Networking.NetworkManager.singleton.StartHost();
                UIManager.obj.ShowLoading();
                GameManager.DeductEnergy();
            }
            else if (ModeSelect.selectedmode == "multiplayer")
            {
                print("multiplayer mode");
                UIManager.obj.SetPrevPageAs(Pages.Upgrade);
                UIManager.obj.ShowMultiPlayer();
            }
            else
            {
                UIManager.obj.SetPrevPageAs(Pages.Upgrade);
                UnityEngine.Networking.NetworkManager.singleton.onlineScene = "PractiseMode";
                UnityEngine.Networking.NetworkManager.singleton.StartHost();
                UIManager.obj.ShowLoading();
            }
        }

        public void OnBackClick()
        {
            if (!enablebtns)
                return;

            // Hides every page before showing avatar selection, so only that page stays visible.
            UIManager.obj.HideAll();
            UIManager.obj.ShowAvatarSelection();
        }

        public void OnCashClick()
        {
           if (!enablebtns)
                return;

            UIManager.obj.HideAll();
            // Marks this screen as the previous page so the coin purchase page can return here.
            UIManager.obj.SetPrevPageAs(Pages.Upgrade);
            UIManager.obj.ShowCoinPurchases();
        }

        //rotations
        bool pressed;
        /// <summary>
        /// init holds the pointer position from the last frame, and diff holds the movement since
        /// then.
        /// </summary>
        Vector3 init, diff;

        private void OnDisable()
        {
            // Clears the drag state so a button release missed while hidden does not leave
            // rotation running.
            pressed = false;
        }

        void Update()
        {
            //mouse
            if (Input.GetMouseButtonDown(0))
            {
                pressed = true;
                init = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                pressed = false;
            }
            if (pressed)
            {
                // Uses the movement since the last frame, since init is updated each frame. For
                // example, moving 10 pixels right rotates the model -5 degrees about y.
                diff = Input.mousePosition - init;
                init = Input.mousePosition;
                if (showing == "guns")
                {
                    UpgradeWeapon[_currentgunindex].transform.Rotate(new Vector3(diff.y * 0.5f, -diff.x * 0.5f, 0));
                }
                if (showing == "launcher")
                {
                    UpgradeLauncher[_currentmissileindex].transform.Rotate(new Vector3(diff.y * 0.5f, -diff.x * 0.5f, 0));
                }
                if (showing == "jacket")
                {
                    UpgradeJacket[_currentjacketindex].transform.Rotate(new Vector3(diff.y * 0.5f, -diff.x * 0.5f, 0));
                }
                if (showing == "health")
                {
                    UpgradeHealth[_currenthealthindex].transform.Rotate(new Vector3(diff.y * 0.5f, -diff.x * 0.5f, 0));
                }
            }
            // The active model also spins by -0.25 degrees about y every frame, whether or not it
            // is being dragged.
            if (showing == "guns")
            {
                UpgradeWeapon[_currentgunindex].transform.Rotate(0, -0.25f, 0);
            }
            if (showing == "launcher")
            {
                UpgradeLauncher[_currentmissileindex].transform.Rotate(0, -0.25f, 0);
            }
            if (showing == "jacket")
            {
                UpgradeJacket[_currentjacketindex].transform.Rotate(0, -0.25f, 0);
            }
            if (showing == "health")
            {
                UpgradeHealth[_currenthealthindex].transform.Rotate(0, -0.25f, 0);
            }
        }
    }
}
