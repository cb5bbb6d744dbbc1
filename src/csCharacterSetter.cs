/*
 * Lays out the characters listed in CurrentData.m_charInfo in an evenly spaced ring, lets the
 * player spin that ring by dragging, and drives the start and buy buttons for whichever character
 * is entered. SetCharacters starts CreateChar, which spawns one prefab per entry and rotates this
 * object by 360/count after each spawn. m_list, m_angle and m_charInfo therefore share indices.
 * Update turns m_charCenter in three phases: coast after a flick, find the nearest slot, then ease
 * into it. Buy handlers store the index in m_buyIndex before a popup, store or ad callback
 * finishes, then set the PlayerPrefs key "SR_GOLD_CHARACTER_" plus that index to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class csCharacterSetter : MonoBehaviour
{
    /// <summary>
    /// Holds a DOTweenAnimation that CreateChar plays only once the whole ring is built.
    /// </summary>
    public GameObject m_커튼;

    /// <summary>
    /// Each new character is placed at this point's world position when it is created, and
    /// CreateChar rotates this object between creations.
    /// </summary>
    public Transform m_charPos;
    /// <summary>
    /// Its yaw is set by dragging, coasting and snapping, and CreateChar parents the camera to it,
    /// so turning it turns the view with the ring.
    /// </summary>
    public Transform m_charCenter;
    /// <summary>
    /// The entered character is turned toward this every frame in Update.
    /// </summary>
    public Transform m_userFace;
    public Transform m_cam;

    /// <summary>
    /// Receives SetCharacterData with the entered index, or with -1 when a character is exited.
    /// </summary>
    public csReadyCharacterData m_data;
    public Button m_startButton;

    /// <summary>
    /// Enabled only at the end of CreateChar, so the mouse callbacks, which need this collider, do
    /// nothing while the ring is still being built.
    /// </summary>
    public SphereCollider m_myCollider;

    public Button m_buyButton_Money;
    public Button m_buyButton_Gold;
    public Button m_buyButton_Ads;
    public Button m_virtualButton_Ads;

    public GameObject btn_OpenBuyCharacter;
    public GameObject btn_BuyCharacter;

    /// <summary>
    /// Index-aligned with CurrentData.m_charInfo; entry i is the character spawned for
    /// m_charInfo[i].
    /// </summary>
    List<Transform> m_list = new List<Transform>();
    /// <summary>
    /// Yaw of this object at each spawn; only its Count is read, to size the snap slots.
    /// </summary>
    List<float> m_angle = new List<float>();

    /// <summary>
    /// -1 means no character is entered; any other value indexes m_list.
    /// </summary>
    int m_enterIndex = -1;
    float m_oldX;
    /// <summary>
    /// Mouse x from the previous drag frame; OnMouseUp subtracts it to get the flick strength.
    /// </summary>
    float m_x;
    /// <summary>
    /// Horizontal pixels moved in the last drag frame, kept after release; nonzero means the ring
    /// is still coasting.
    /// </summary>
    float m_spring;
    float m_curSpring;
    /// <summary>
    /// Shared by the coast and snap phases and reset to 0 whenever one of them starts.
    /// </summary>
    float m_timer;
    bool m_bFindSnap;

    float m_targetAngle;
    float m_startAngle;
    bool m_bGoToSnap;

    /// <summary>
    /// Set by OnButton_BuyCharacter_Gold and read again by callback_GoldChar_BUY_YES after the
    /// player confirms.
    /// </summary>
    int price;

    /// <summary>
    /// Keeps the index chosen when a purchase started, so a delayed callback unlocks that character
    /// even if the selection has since changed.
    /// </summary>
    int m_buyIndex = -1;

    /// <summary>
    /// Expects a character to be entered, because m_enterIndex is used directly as an index.
    /// </summary>
    public string GetSelectedClassName()
    {
        return csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className;
    }

    /// <summary>
    /// Does something only when cha is in m_list: it clears the selection, hides all buy buttons,
    /// disables start and turns the character back toward the ring centre.
    /// </summary>
    public void ExitCharacter(Transform cha)
    {        
        for (int i = 0; i < m_list.Count; i++)
        {
            if (m_list[i] == cha)
            {
                m_buyButton_Money.gameObject.SetActive(false);
                m_buyButton_Gold.gameObject.SetActive(false);
                m_buyButton_Ads.gameObject.SetActive(false);

                m_enterIndex = -1;
                m_list[i].LookAt(transform);
                m_data.SetCharacterData(-1, m_list[i]);

                m_startButton.interactable = false;
                break;
            }
        }
    }

    /// <summary>
    /// Cost is (level+1)*100/2 up to level 19 and (level+1)*100 from level 20 on. For example,
    /// level 19 gives 20*100/2 = 1000 and level 20 gives 21*100 = 2100.
    /// </summary>
    public int GetCurrentLevelUpMoney()
    {
        // int.MaxValue makes any comparison against the player's money fail when nothing is
        // entered.
        if (m_enterIndex == -1)
            return int.MaxValue;

        int m = 0;
        try
        {
            int level = csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].level;
            m = (level + 1) * 100 / 2;

            if (level + 1 > 20)
            {
                m = (level + 1) * 100;
            }
        }
        catch (System.Exception e)
        {
            // On an exception m keeps its value of 0, so the method returns 0.
            print(e + " : GetCurrent LevelUpMoney");
        }


        return m;
    }

    /// <summary>
    /// Returns null when no character is entered.
    /// </summary>
    public Transform GetEnteredCharacter()
    {
        if (m_enterIndex == -1)
            return null;

        return m_list[m_enterIndex];
    }

    public void CheckLevelUpButton()
    {
    }

    /// <summary>
    /// Marks cha as the entered character and sets up the start and buy buttons from the 정의 value
    /// in the buy table for its class. "기본" leaves start enabled. "골드" needs the gold flag. "판매"
    /// needs a store receipt or the gold flag.
    /// </summary>
    public void SetEnterCharacter(Transform cha)
    {        
        for (int i = 0; i < m_list.Count; i++)
        {
            m_list[i].LookAt(transform);

            // Every character is reset first, so only the matched one ends up with "선택됨".
            m_list[i].SendMessage("SetCharacterColor", "안선택됨", SendMessageOptions.DontRequireReceiver);

            if (m_list[i] == cha)
            {
                m_enterIndex = i;
                m_list[i].LookAt(m_userFace);
                // Zeroing pitch and roll keeps the character upright while it faces m_userFace.
                m_list[i].eulerAngles = new Vector3(0, m_list[i].eulerAngles.y, 0);
                m_list[i].SendMessage("SetCharacterColor", "선택됨", SendMessageOptions.DontRequireReceiver);

                m_startButton.interactable = true;

                CheckLevelUpButton();

                m_data.SetCharacterData(i, m_list[i]);

                m_buyButton_Money.gameObject.SetActive(false);
                m_buyButton_Gold.gameObject.SetActive(false);
                m_buyButton_Ads.gameObject.SetActive(false);

                // A "기본" row adds nothing, so start stays interactable.
                if (csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의 == "기본")
                {

                }
                else if (csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의 == "골드")
                {
                    // A missing key and a stored value other than 1 both count as locked, and the
                    // two branches do the same work.
                    if (PlayerPrefs.HasKey("SR_GOLD_CHARACTER_" + i.ToString()))
                    {
                        if (PlayerPrefs.GetInt("SR_GOLD_CHARACTER_" + i.ToString()) != 1)
                        {
                            m_startButton.interactable = false;
                            m_buyButton_Gold.gameObject.SetActive(true);
                            // Only indices 4 and 9 get a price label here, and only index 4 offers
                            // the ad button, shown when the ad state is not None.
                            if(i == 4)
                            {
                                m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 40000.ToString();
                                m_buyButton_Ads.gameObject.SetActive(ADManager.Instance.displayStatus != ADManager.ADState.None);
                            }
                            else if (i == 9)
                            {
                                m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 150000.ToString();                                
                            }
                        }
                    }
                    else
                    {
                        m_startButton.interactable = false;
                        m_buyButton_Gold.gameObject.SetActive(true);

                        if (i == 4)
                        {
                            m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 40000.ToString();
                            m_buyButton_Ads.gameObject.SetActive(ADManager.Instance.displayStatus != ADManager.ADState.None);
                        }
                        else if (i == 9)
                        {
                            m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 150000.ToString();
                        }
                    }
                }
                else if (csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의 == "판매")
                {
                    // A valid receipt for id_and counts as owned, and a flag stored under the gold
                    // key also counts.
                    if (csSingleton<IAPMgr_Title>.instance.CheckReceipt(csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).id_and))
                    {

                    }
                    else
                    {
                        // The default of 0 treats a missing key as locked.
                        if (PlayerPrefs.GetInt("SR_GOLD_CHARACTER_" + i.ToString(), 0) != 1)
                        {
                            m_startButton.interactable = false;
                            m_buyButton_Gold.gameObject.SetActive(true);

                            // Index 3 shows 60000; index 8 shows 40000 and can also offer the ad
                            // button.
                            if (i == 3)
                            {
                                m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 60000.ToString();
                            }
                            else if(i == 8)
                            {
                                m_buyButton_Gold.gameObject.GetComponentInChildren<Text>().text = 40000.ToString();
                                m_buyButton_Ads.gameObject.SetActive(ADManager.Instance.displayStatus != ADManager.ADState.None);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Input is ignored while the pointer is over UI or while any object tagged as that popup
    /// exists. Rotation is the pixel delta times deltaTime times 6, so 20 px at 0.016 s turns about
    /// 1.92 degrees.
    /// </summary>
    void OnMouseDrag()
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;
        if (GameObject.FindGameObjectWithTag("WasabiPopup"))
            return;

        if (m_x != Input.mousePosition.x)
        {
            m_charCenter.localEulerAngles = new Vector3(0, m_charCenter.localEulerAngles.y + ((Input.mousePosition.x - m_x) * Time.deltaTime * 6.0f), 0);

            m_x = Input.mousePosition.x;
        }
    }

    /// <summary>
    /// Records where the press started and stops any coasting that is still running.
    /// </summary>
    void OnMouseDown()
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;
        if (GameObject.FindGameObjectWithTag("WasabiPopup"))
            return;

        m_x = Input.mousePosition.x;

        m_spring = 0;
    }

    /// <summary>
    /// Because m_x is updated on every drag frame, the spring is only the last frame's movement. A
    /// release under 10 px snaps straight away instead of coasting.
    /// </summary>
    void OnMouseUp()
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;
        if (GameObject.FindGameObjectWithTag("WasabiPopup"))
            return;

        m_spring = Input.mousePosition.x - m_x;
        m_timer = 0;
        m_bFindSnap = false;

        if (Mathf.Abs(m_spring) < 10.0f)
        {
            m_spring = 0;
            m_bFindSnap = true;
        }
    }

    /// <summary>
    /// Runs four steps in order: keep the entered character facing the user, coast, pick a snap
    /// target, then ease to it.
    /// </summary>
    void Update()
    {
        // The snap phase adds three more deltaTime steps, so snapping advances four deltaTime per
        // frame.
        m_timer += Time.deltaTime;

        if (m_enterIndex != -1)
        {
            m_list[m_enterIndex].LookAt(m_userFace);
            // Keeps only yaw and roll from LookAt so the entered character does not pitch.
            m_list[m_enterIndex].localEulerAngles = new Vector3(0, m_list[m_enterIndex].localEulerAngles.y, m_list[m_enterIndex].localEulerAngles.z);
        }

        if (m_spring.Equals(0) == false)
        {
            // Speed falls from m_spring to 0 as m_timer goes from 0 to 1. With m_spring 50,
            // m_timer 0.5 and deltaTime 0.02, the speed is 25 and the ring turns 25*0.02*7 = 3.5
            // degrees that frame.
            m_curSpring = Mathf.Lerp(m_spring, 0, m_timer);
            m_charCenter.localEulerAngles = new Vector3(0, m_charCenter.localEulerAngles.y + m_curSpring * Time.deltaTime * 7.0f, 0);

            // After one second of coasting, stop and ask for a snap.
            if (m_timer > 1.0f)
            {
                m_timer = 0;
                m_spring = 0;
                m_bFindSnap = true;
            }
        }

        if (m_bFindSnap)
        {
            for (int i = 0; i < m_angle.Count; i++)
            {
                // Slot width is w = 360/count, and slot i covers i*w plus or minus w/2. With 10
                // characters, w = 36, slot 0 covers -18 to 18, and slot 3 covers 90 to 126 with a
                // target of 108.
                float m = i * (360.0f / m_angle.Count) - (360.0f / m_angle.Count) / 2;
                float M = i * (360.0f / m_angle.Count) + (360.0f / m_angle.Count) / 2;

                // Only slot 0 has a negative lower bound. Because eulerAngles wrap into 0–360,
                // slot 0 matches above 360+m or below M.
                if (m < 0)
                {
                    if (m_charCenter.localEulerAngles.y > 360 + m || m_charCenter.localEulerAngles.y < M)
                    {
                        // Picks 360 or 0, whichever is on the same side of 180 as the current yaw,
                        // so the lerp takes the short way; 350 goes to 360, not 0.
                        m_targetAngle = 360;
                        m_startAngle = m_charCenter.localEulerAngles.y;

                        if (m_charCenter.localEulerAngles.y < 180)
                        {
                            m_targetAngle = 0;
                        }

                        m_bGoToSnap = true;
                        m_timer = 0;
                        m_bFindSnap = false;
                        break;
                    }
                }
                else
                {
                    if (m_charCenter.localEulerAngles.y > m)
                    {
                        if (m_charCenter.localEulerAngles.y < M)
                        {
                            m_targetAngle = i * (360.0f / m_angle.Count);
                            m_startAngle = m_charCenter.localEulerAngles.y;

                            m_bGoToSnap = true;
                            m_timer = 0;
                            m_bFindSnap = false;
                            break;
                        }
                    }
                }
            }
        }

        if (m_bGoToSnap)
        {
            // Combined with the increment at the top of Update, m_timer passes 1 after about a
            // quarter second.
            m_timer += Time.deltaTime * 3;

            float angle = Mathf.Lerp(m_startAngle, m_targetAngle, m_timer);
            m_charCenter.localEulerAngles = new Vector3(0, angle, 0);

            if (m_timer > 1.0f)
            {
                // Saving the target lets the next CreateChar restore the same ring rotation.
                csSingleton<CurrentData>.instance.m_selectedCharacterAngle = m_targetAngle;

                m_bGoToSnap = false;
                m_timer = 0;
            }
        }

    }

    void OnDestroy()
    {
        m_angle.Clear();
        m_angle = null;

        m_list.Clear();
        m_list = null;
    }

    /// <summary>
    /// Empties the index lists before CreateChar refills them in spawn order.
    /// </summary>
    public void SetCharacters()
    {
        m_list.Clear();
        m_angle.Clear();

        StartCoroutine(CreateChar());
    }

    /// <summary>
    /// Uses the player-stat row whose 레벨 is "1" for each class to choose the prefab, then loads it
    /// from Resources under Prefabs/Characters.
    /// </summary>
    IEnumerator CreateChar()
    {
        for (int i = 0; i < csSingleton<CurrentData>.instance.m_charInfo.Length; i++)
        {
            string prefabName = csSingleton<TableManager>.instance.m_playerStat.FindAll_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).Find(x => x.레벨.Equals("1")).겉모습프리팹;

            GameObject newChar = Instantiate(Resources.Load("Prefabs/Characters/" + prefabName) as GameObject);

            newChar.transform.position = m_charPos.position;
            newChar.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // Yaw is zeroed both before and after LookAt, so LookAt can only change pitch and
            // roll.
            newChar.transform.eulerAngles = new Vector3(newChar.transform.eulerAngles.x, 0, newChar.transform.eulerAngles.z);
            newChar.transform.localScale = new Vector3(3, 3, 3);

            newChar.transform.LookAt(transform);
            newChar.transform.eulerAngles = new Vector3(newChar.transform.eulerAngles.x, 0, newChar.transform.eulerAngles.z);

            // Waits one frame after each spawn, then records the yaw and rotates by 360/count for
            // the next character.
            yield return null;
            m_angle.Add(transform.eulerAngles.y);
            transform.Rotate(0, 360.0f / csSingleton<CurrentData>.instance.m_charInfo.Length, 0);

            // Locked gold or store characters get their 정의 value as colour. Unlocked ones, meaning
            // a gold flag of 1 or a valid receipt, get "기본".
            if (csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의 == "골드")
            {
                if (PlayerPrefs.HasKey("SR_GOLD_CHARACTER_" + i.ToString()))
                {
                    if(PlayerPrefs.GetInt("SR_GOLD_CHARACTER_" + i.ToString()) != 1)
                    {
                        newChar.SendMessage("SetCharacterColor", csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        newChar.SendMessage("SetCharacterColor", "기본", SendMessageOptions.DontRequireReceiver);
                    }                    
                }
                else
                {
                    newChar.SendMessage("SetCharacterColor", csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의, SendMessageOptions.DontRequireReceiver);
                }                
            }
            else if (csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의 == "판매")
            {
                if (csSingleton<IAPMgr_Title>.instance.CheckReceipt(csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).id_and))
                {
                    newChar.SendMessage("SetCharacterColor", "기본", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    newChar.SendMessage("SetCharacterColor", csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[i].className).정의, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Every character then also gets "안선택됨".
            newChar.SendMessage("SetCharacterColor", "안선택됨", SendMessageOptions.DontRequireReceiver);
            newChar.GetComponent<csMaxLvSkill>().LoadSkill(csSingleton<CurrentData>.instance.m_charInfo[i].className);

            m_list.Add(newChar.transform);
        }

        // Parented only after every character exists, then one more frame passes before the saved
        // angle is applied.
        m_cam.SetParent(m_charCenter);
        yield return null;

        m_charCenter.localEulerAngles = new Vector3(0, csSingleton<CurrentData>.instance.m_selectedCharacterAngle, 0);
        m_myCollider.enabled = true;

        // A saved angle of 0 or 360 enters m_list[5], which needs at least six characters.
        if (csSingleton<CurrentData>.instance.m_selectedCharacterAngle.Equals(0) ||
            csSingleton<CurrentData>.instance.m_selectedCharacterAngle.Equals(360))
        {
            SetEnterCharacter(m_list[5]);
        }

        m_커튼.GetComponent<DOTweenAnimation>().DOPlay();
    }

    void MakeCharacter(int i)
    {

    }

    /// <summary>
    /// Passes the store id and callback_MoneyCharacter_Result to the scene manager on the object
    /// tagged ReadyManager; the result arrives later.
    /// </summary>
    public void OnButton_BuyCharacter_Money()
    {
        print(csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className).클래스 + ":" + csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className).id_and);
        m_buyIndex = m_enterIndex;
        GameObject.FindGameObjectWithTag("ReadyManager").GetComponent<scene_ready.csReadySceneManager>().OnBuy_MoneyCharacter(csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className).id_and, callback_MoneyCharacter_Result);
    }

    /// <summary>
    /// Prices are set by index: 3 → 60000, 4 → 40000, 8 → 40000, 9 → 150000. Other indices leave
    /// price as it was.
    /// </summary>
    public void OnButton_BuyCharacter_Gold()
    {
        print(csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className).클래스 + ":" + csSingleton<TableManager>.instance.m_charBuyTable.Find_클래스(csSingleton<CurrentData>.instance.m_charInfo[m_enterIndex].className).id_and);

        switch(m_enterIndex)
        {
            case 3:
                price = 60000;
                break;

            case 4:
                price = 40000;
                break;

            case 8:
                price = 40000;
                break;

            case 9:
                price = 150000;
                break;
        }

        // With enough gold, a confirm popup shows the price formatted into its text. Otherwise an
        // info popup with no callbacks is shown and m_buyIndex is not set.
        if (csSingleton<CurrentData>.instance.GetGold() >= price)
        {
            m_buyIndex = m_enterIndex;

            GameObject popup = Instantiate(Resources.Load("Prefabs/UI/pfPopup") as GameObject);
            popup.GetComponent<csPopup>().InitPopup(csSingleton<GameTextManager>.instance.GetTextFromTable("BUYCHARACTER"), string.Format(csSingleton<GameTextManager>.instance.GetTextFromTable("ASK_CHARACTER_BUY_WITH_GOLD"), price),
                    callback_GoldChar_BUY_YES, callback_GoldChar_BUY_NO);
        }
        else
        {
            GameObject popup = Instantiate(Resources.Load("Prefabs/UI/pfPopup") as GameObject);
            popup.GetComponent<csPopup>().InitPopup(csSingleton<GameTextManager>.instance.GetTextFromTable("BUYCHARACTER"), csSingleton<GameTextManager>.instance.GetTextFromTable("CHARACTER_BUY_NOT_ENOUGH_GOLD"),
                    null, null);
        }
    }

    /// <summary>
    /// Registers this with ADManager so the reward can come back to Callback_AdsCharacter, and
    /// hides the extra ad button.
    /// </summary>
    public void OnButton_BuyCharacter_Ads()
    {
        m_buyIndex = m_enterIndex;
        ADManager.Instance.characterSetter = this;
        ADManager.Instance.RequestReward(RewardType.BuyCharacter);
        m_virtualButton_Ads.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlocks m_buyIndex through the gold flag. Index 9 also ends the sale offer.
    /// </summary>
    public void Callback_AdsCharacter()
    {
        m_list[m_buyIndex].SendMessage("OnBuyCharacter", SendMessageOptions.DontRequireReceiver);

        m_buyButton_Money.gameObject.SetActive(false);
        m_buyButton_Gold.gameObject.SetActive(false);
        m_buyButton_Ads.gameObject.SetActive(false);
        m_startButton.interactable = true;

        PlayerPrefs.SetInt("SR_GOLD_CHARACTER_" + m_buyIndex.ToString(), 1);

        if(m_buyIndex == 9)
        {
            CloseSale();
        }

        m_buyIndex = -1;
    }

    /// <summary>
    /// Only the two listed product ids send OnBuyCharacter, but buttons are hidden and start is
    /// enabled for any result.
    /// </summary>
    public void callback_MoneyCharacter_Result(string result)
    {
        print("OnBuy MoneyCharacter Result : " + result);

        if (result == "sr_buy_class_archer_02")
        {
            m_list[m_buyIndex].SendMessage("OnBuyCharacter", SendMessageOptions.DontRequireReceiver);
        }
        else if(result == "sr_buy_class_wizard_03")
        {
            m_list[m_buyIndex].SendMessage("OnBuyCharacter", SendMessageOptions.DontRequireReceiver);
        }

        m_buyButton_Money.gameObject.SetActive(false);
        m_buyButton_Gold.gameObject.SetActive(false);
        m_buyButton_Ads.gameObject.SetActive(false);
        m_startButton.interactable = true;

        m_buyIndex = -1;
    }

    /// <summary>
    /// Takes price off the gold, saves it, and stores the unlock flag for m_buyIndex.
    /// </summary>
    public void callback_GoldChar_BUY_YES()
    {
        print("yes");

        m_list[m_buyIndex].SendMessage("OnBuyCharacter", SendMessageOptions.DontRequireReceiver);
        
        m_buyButton_Money.gameObject.SetActive(false);
        m_buyButton_Gold.gameObject.SetActive(false);
        m_buyButton_Ads.gameObject.SetActive(false);
        m_startButton.interactable = true;

        csSingleton<CurrentData>.instance.OnGoldChange(-price, 0);
        csSingleton<CurrentData>.instance.SaveGold(string.Empty);
        PlayerPrefs.SetInt("SR_GOLD_CHARACTER_" + m_buyIndex.ToString(), 1);

        if (m_buyIndex == 9)
        {
            CloseSale();
        }

        m_buyIndex = -1;
    }

    /// <summary>
    /// Declining only forgets the pending index.
    /// </summary>
    public void callback_GoldChar_BUY_NO()
    {
        print("no");
        m_buyIndex = -1;
    }

    /// <summary>
    /// Only registers this with ADManager; the unlock itself happens in Sale_Callback.
    /// </summary>
    public void Sale_BuyCharacter()
    {
        ADManager.Instance.characterSetter = this;
    }

    /// <summary>
    /// Always unlocks index 9, whatever is entered, and closes the sale.
    /// </summary>
    public void Sale_Callback()
    {
        m_list[9].SendMessage("OnBuyCharacter", SendMessageOptions.DontRequireReceiver);
        
        m_buyButton_Money.gameObject.SetActive(false);      
        m_buyButton_Gold.gameObject.SetActive(false);       
        m_buyButton_Ads.gameObject.SetActive(false);        
        m_startButton.interactable = true;                  

        PlayerPrefs.SetInt("SR_GOLD_CHARACTER_" + 9.ToString(), 1);

        m_buyIndex = -1;

        CloseSale();
    }

    /// <summary>
    /// Hides both sale buttons and stores 2 under int_Sale_Status.
    /// </summary>
    void CloseSale()
    {
        btn_BuyCharacter.SetActive(false);
        btn_OpenBuyCharacter.SetActive(false);

        PlayerPrefs.SetInt("int_Sale_Status", 2);
    }
}
