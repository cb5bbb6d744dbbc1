/*
 * Redeems text coupons: an entered code that matches couponCodes grants 5000 gold once. Use is
 * recorded under the PlayerPrefs key SR_COUPON plus the code.
 */
using UnityEngine;
using UnityEngine.UI;
using scene_ready;

public class csCouponManager : MonoBehaviour
{
    public InputField m_input;
    public Text m_result;

    public bool 쿠폰초기화;
    public GameObject m_resetButton;

    public string[] couponCodes;

    void Start()
    {
        // When 쿠폰초기화 is set, deletes every recorded use, so all codes become redeemable again.
        if(쿠폰초기화)
        {
            for(int i = 0; i < couponCodes.Length; i++)
            {
                PlayerPrefs.DeleteKey("SR_COUPON" + couponCodes[i]);
            }
            print("쿠폰 초기화 완료.");
        }
    }

    public void OnStartEdit()
    {
        m_result.text = string.Empty;
    }

    public void OnEditDone(string input)
    {
        print(m_input.text);
        m_result.text = string.Empty;
        // Typing reset only reveals the reset button; it still ends in the failure message unless
        // reset is also a listed code.
        if (m_input.text == "reset")
        {
            m_resetButton.SetActive(true);
        }
        // A match on an unused code sets its key to 1, adds 5000 gold and saves the gold.
        for(int i = 0; i < couponCodes.Length; i++)
        {
            if (m_input.text == couponCodes[i])
            {
                if (PlayerPrefs.HasKey("SR_COUPON" + couponCodes[i]))
                {
                    m_result.text = "이미 사용된 쿠폰입니다.";
                    break;
                }
                else
                {
                    m_result.text = "쿠폰 입력 성공! 5000골드 지급!";
                    PlayerPrefs.SetInt("SR_COUPON" + couponCodes[i], 1);
                    csSingleton<CurrentData>.instance.OnGoldChange(5000, 0);
                    csSingleton<CurrentData>.instance.SaveGold(string.Empty);
                }
            }
        }
        // An empty result means no code matched.
        if(m_result.text == string.Empty)
        {
            m_result.text = "쿠폰 입력 실패! 다시 정확히 입력해봐요..";
        }
    }
}
