/*
 * Slot-purchase variant that replaces the base wiring entirely. A test popup sets the 5th-slot
 * flag when m_purchaseCode contains "5th" and the 6th-slot flag otherwise. A yes answer also adds
 * a sidekick slot through csEnchant_PosManager. After the connection check, the button shows 구매완료
 * and stays disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class csBuyButton_AddSidekickSlot : csBuyButton
{
    /// <summary>
    /// Does not call the base method, so no ReadyManager lookup happens for this button.
    /// </summary>
    protected override void SetActions()
    {
        callback_BUY += OnCallback_BuySlot;
        callback_NO_BUY += OnCallback_No_BuySlot;

        func_AfterBuy += OnAfter_BuySlot;
        func_TryBuy += OnTry_BuySlot;
        autoProcess_AfterBuy += OnProcessAfterBuy;
    }

    void OnTry_BuySlot()
    {
        if (!m_buy)
        {
            GameObject pf_popup = Instantiate(Resources.Load("Prefabs/UI/pfPopup") as GameObject);
            pf_popup.GetComponent<csPopup>().InitPopup("slot구매test", "yes를 누르면 SLOT추가한걸로, no는 안한걸로.", callback_BUY, callback_NO_BUY);
        }
    }

    void OnAfter_BuySlot()
    {

    }
    
    /// <summary>
    /// 테스트로직임... 실제구매X.
    /// </summary>
    void OnCallback_BuySlot()
    {
        //5th,6th...
        if(m_purchaseCode.Contains("5th"))
            SRPG_StaticClass.m_buyTest_5th = true;
        else
            SRPG_StaticClass.m_buyTest_6th = true;
        // Restarting the wait ends in OnProcessAfterBuy, which disables the button after
        // InitButton has just enabled it.
        StartCoroutine(this.InitButton());
        
        // slot 늘리기..just in test!!!!!!!!!!!!!!!!!!!!!
        FindObjectOfType<csEnchant_PosManager>().OnIncreaseSidekickSlot();
    }

    /// <summary>
    /// 테스트로직임... 실제구매X.
    /// </summary>
    void OnCallback_No_BuySlot()
    {
        //5th,6th...
        if (m_purchaseCode.Contains("5th"))
            SRPG_StaticClass.m_buyTest_5th = false;
        else
            SRPG_StaticClass.m_buyTest_6th = false;
        StartCoroutine(this.InitButton());
    }

    /// <summary>
    /// Runs after InitButton enables the button, so the button ends up disabled.
    /// </summary>
    void OnProcessAfterBuy()
    {
        m_btnSelf.interactable = false;
        m_text.text = "구매완료";
    }
}
