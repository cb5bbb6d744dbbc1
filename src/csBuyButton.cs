/*
 * Drives a purchase button. It stays disabled while a connection check runs, then switches its
 * click to an after-purchase action. Awake requires a child Text and then wires the delegate
 * fields in SetActions, which subclasses override to supply their own handlers. OnEnable starts
 * InitButton, which waits for SRPG_StaticClass.ConnectionIsAlive, marks the item as bought and
 * runs autoProcess_AfterBuy. The test callbacks set static test flags and restart that wait, and
 * OnDestroy clears the delegates.
 */
using scene_ready;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// button과 같이 있으면서 구매를 할 수 있는,, csTutoMgr을 활용한 구매테스트를 현재는 안넣음.
/// </summary>
public class csBuyButton : MonoBehaviour
{
    public string m_purchaseCode;
    [SerializeField] protected Text m_text;
    [SerializeField] protected Button m_btnSelf; //자기 스스로의 버튼.

    [SerializeField] protected string m_firstBtnText;
    [SerializeField] protected string m_nextBtnText; //inspector 값.
    [SerializeField] protected bool m_buy;
    protected UnityAction callback_BUY;
    protected UnityAction callback_NO_BUY;
    protected UnityAction func_TryBuy;
    protected UnityAction func_AfterBuy; //구매테스트 x, 실제 구매 여부 확인.
    protected UnityAction autoProcess_AfterBuy; //이미 세팅된 이벤트를 actions에 처리.
    protected UnityAction autoProcess_BeforeBuy;


    /// <summary>
    /// Destroys the object when no child Text exists, and returns before SetActions runs.
    /// </summary>
    protected virtual void Awake()
    {
        m_text = GetComponentInChildren<Text>();
        if (!m_text)
        {
            //debug.
            Debug.Log("Error #0J001");
            Destroy(gameObject);
            return;
        }

        if (m_firstBtnText != string.Empty)
        {
            m_text.text = m_firstBtnText;
        }
        else
            m_text.text = string.Empty;

        SetActions();
    }

    /// <summary>
    /// Needs a GameObject tagged ReadyManager with a csReadySceneManager in the scene when Awake
    /// runs, because func_AfterBuy is bound to its scene-change method.
    /// </summary>
    protected virtual void SetActions()
    {
        callback_BUY += OnTest_BuyNOAD;
        callback_NO_BUY += OnTest_NOT_BuyNOAD;
        func_AfterBuy += GameObject.FindGameObjectWithTag("ReadyManager").GetComponent<csReadySceneManager>().OnGotoEnchantScene;
        func_TryBuy += OnBuyNOAD;

        autoProcess_AfterBuy += OnAfterBuy;
    }


    void OnEnable()
    {
        StartCoroutine(InitButton());
    }
    private void OnDestroy()
    {
        DestroyActions();
    }

    protected virtual void DestroyActions()
    {
        callback_BUY = null;
        callback_NO_BUY = null;
        func_AfterBuy = null; //구매테스트 x, 실제 구매 여부 확인.
        func_TryBuy = null;
        autoProcess_AfterBuy = null; //이미 세팅된 이벤트를 actions에 처리.
    }

    /// <summary>
    /// Step 0 becomes 1 on the first frame; step 1 becomes 2 once the connection is alive; step 2
    /// clears all click listeners, enables the button and adds func_AfterBuy.
    /// </summary>
    protected virtual IEnumerator InitButton()
    {
        m_btnSelf = GetComponent<Button>();
        m_btnSelf.interactable = false;
        m_buy = false;
        int connectStep = 0; // 0: 시작, 1: 연결 대기, 2: 연결됨
        while (true)
        {
            if (connectStep == 2)
            {
                // Clearing first keeps repeated runs from stacking duplicate click listeners.
                m_btnSelf.onClick.RemoveAllListeners();
                print("구라처리... 구글에게 " + m_purchaseCode + "를 샀는지 문의...");
                m_btnSelf.interactable = true;
                m_buy = true;
                m_btnSelf.onClick.AddListener(func_AfterBuy); // 구매 한 후,, 버튼 세팅.
                if (autoProcess_AfterBuy != null) autoProcess_AfterBuy();
                break;
            }
            if (connectStep == 1 && SRPG_StaticClass.ConnectionIsAlive()) connectStep = 2; //구글 연결에 성공하면, 다음 단계
            if (connectStep == 0) connectStep = 1;
            yield return null;
        }
    }

    /// <summary>
    /// Only shows the yes/no test popup while m_buy is false; yes leads to callback_BUY and no
    /// leads to callback_NO_BUY.
    /// </summary>
    void OnBuyNOAD()
    {
        if (!m_buy)
        {
            GameObject pf_popup = Instantiate(Resources.Load("Prefabs/UI/pfPopup") as GameObject);
            pf_popup.GetComponent<csPopup>().InitPopup("구매테스트", "yes를 누르면 구매한걸로, no는 안한걸로.", callback_BUY, callback_NO_BUY);
        }
    }
    /// <summary>
    /// Restarting InitButton disables the button again until the connection check passes.
    /// </summary>
    void OnTest_BuyNOAD()
    {
        SRPG_StaticClass.m_buyTest_NoAD = true;//테스트임. 구매하면 광고제거.
        StartCoroutine(this.InitButton());
    }
    void OnTest_NOT_BuyNOAD()
    {
        SRPG_StaticClass.m_buyTest_NoAD = false;
        StartCoroutine(this.InitButton());
    }

    void OnAfterBuy()
    {

    }
}
