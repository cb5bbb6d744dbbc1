using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Formation editor of the Enchant scene. Keeps the four formations that csSidekickPosManager reads
/// (PlayerPrefs "Sidekick_Pos_{1..4}_..." with slots 1..6), shows the selected one's slots through
/// the stat modifiers, and saves everything on the back button. Several formations may be in use:
/// each one's toggle is its use flag.
/// </summary>
public class csEnchant_PosManager : MonoBehaviour
{
    public csEnchant_FormationGroup m_formationGroup;
    // One per slot, in slot order (slot 0 first); slots past the sidekick capacity are hidden.
    public csEnchant_Parent_StatModifier[] m_statModifiers;

    const int FORMATION_COUNT = 4;
    const int SLOT_COUNT = 6;

    [SerializeField]
    _skPos[] m_data;

    int m_curFormationIndex = 0;
    int m_slotCount = 0;

    void Awake()
    {
        LoadData();
    }

    void Start()
    {
        // Each formation's toggle shows its use flag (its "no" marker when off); the first formation
        // in use opens first, formation 0 when none is.
        int first = 0;
        for (int i = m_data.Length - 1; i >= 0; i--)
        {
            GetToggle(i).isOn = !m_data[i].bDontUse;
            m_formationGroup.OnCheckedNoUse(i, m_data[i].bDontUse);
            if (m_data[i].bDontUse == false) first = i;
        }

        OnSelected(first);
    }

    Toggle GetToggle(int formation)
    {
        return m_formationGroup.transform.GetChild(formation).GetComponent<Toggle>();
    }

    /// <summary>
    /// Reads the saved formations the same way csSidekickPosManager does, with its defaults.
    /// </summary>
    void LoadData()
    {
        Vector3[] def_pos = new Vector3[]{
            new Vector3{x = -1.5f,y =0.0f,z =-1.5f},
            new Vector3{x = 0f,y =0.0f,z =-1.5f},
            new Vector3{x = 1.5f,y =0.0f,z =-1.5f},
            new Vector3{x = 0f,y =0.0f,z =1.5f},
            new Vector3{x = 1.5f,y =0.0f,z =1.5f},
            new Vector3{x = -1.5f,y =0.0f,z =1.5f}
        };

        m_data = new _skPos[FORMATION_COUNT];

        string s;
        string p;

        for (int i = 0; i < m_data.Length; i++)
        {
            s = (i + 1).ToString();

            // With nothing saved, formation 1 is in use.
            m_data[i].bDontUse = i > 0;
            if (PlayerPrefs.HasKey("Sidekick_Pos_" + s + "_Use"))
            {
                m_data[i].bDontUse = !PlayerPrefs.GetString("Sidekick_Pos_" + s + "_Use").Contains("alse");
            }

            m_data[i].pos = new _position[SLOT_COUNT];

            for (int j = 0; j < m_data[i].pos.Length; j++)
            {
                p = (j + 1).ToString();
                string key = "Sidekick_Pos_" + s + "_" + p;

                if (PlayerPrefs.HasKey(key + "_position") && PlayerPrefs.HasKey(key + "_rotation"))
                {
                    m_data[i].pos[j].position = StringToVector3(PlayerPrefs.GetString(key + "_position"), def_pos[j]);
                    m_data[i].pos[j].rotation = StringToVector3(PlayerPrefs.GetString(key + "_rotation"), Vector3.zero);

                    m_data[i].pos[j].stepHp = PlayerPrefs.GetInt(key + "_HP");
                    m_data[i].pos[j].stepAtk = PlayerPrefs.GetInt(key + "_ATK");
                    m_data[i].pos[j].stepAngle = PlayerPrefs.GetInt(key + "_ANGLE");
                    m_data[i].pos[j].stepSpd = PlayerPrefs.GetInt(key + "_SPD");
                    m_data[i].pos[j].stepAtkSpd = PlayerPrefs.GetInt(key + "_ATKSPD");
                }
                else
                {
                    m_data[i].pos[j].position = def_pos[j];
                    m_data[i].pos[j].rotation = Vector3.zero;
                    m_data[i].pos[j].stepHp = 0;
                    m_data[i].pos[j].stepAtk = 0;
                    m_data[i].pos[j].stepAngle = 0;
                    m_data[i].pos[j].stepSpd = 0;
                    m_data[i].pos[j].stepAtkSpd = 0;
                }
            }
        }
    }

    /// <summary>
    /// "x,y,z" to a Vector3; a string that does not parse gives the fallback.
    /// </summary>
    Vector3 StringToVector3(string str, Vector3 fallback)
    {
        string[] splited = str.Split(',');
        float x, y, z;
        if (splited.Length >= 3 && float.TryParse(splited[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(splited[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) && float.TryParse(splited[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
        {
            return new Vector3(x, y, z);
        }

        Debug.LogWarning("csEnchant_PosManager : bad vector " + str);
        return fallback;
    }

    string Vector3ToString(Vector3 v)
    {
        return v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Shows the chosen formation's slots for editing (the formation group sends the first one whose
    /// toggle is on).
    /// </summary>
    public void OnSelected(int formation)
    {
        if (formation < 0 || formation >= m_data.Length)
        {
            Debug.LogWarning("csEnchant_PosManager : no formation " + formation.ToString());
            return;
        }

        m_curFormationIndex = formation;
        RefreshSlots();
    }

    /// <summary>
    /// Shows the slots up to the current sidekick capacity with the selected formation's steps.
    /// </summary>
    void RefreshSlots()
    {
        m_slotCount = Mathf.Min(csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity(), SLOT_COUNT);

        for (int i = 0; i < m_statModifiers.Length; i++)
        {
            m_statModifiers[i].SetPosManager(this);

            if (i < m_slotCount)
            {
                m_statModifiers[i].gameObject.SetActive(true);
                m_statModifiers[i].InitStatModifier(m_data[m_curFormationIndex].pos[i], i);
            }
            else
            {
                m_statModifiers[i].ClearStatModifier();
                m_statModifiers[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// v is the slot's new step count for statName in the selected formation.
    /// </summary>
    public void OnStepChanged(int v, int slot, string statName)
    {
        if (slot < 0 || slot >= SLOT_COUNT)
        {
            Debug.LogWarning("csEnchant_PosManager : no slot " + slot.ToString());
            return;
        }

        switch (statName)
        {
            case "HP": m_data[m_curFormationIndex].pos[slot].stepHp = v; break;
            case "ATK": m_data[m_curFormationIndex].pos[slot].stepAtk = v; break;
            case "ANGLE": m_data[m_curFormationIndex].pos[slot].stepAngle = v; break;
            case "SPD": m_data[m_curFormationIndex].pos[slot].stepSpd = v; break;
            case "ATKSPD": m_data[m_curFormationIndex].pos[slot].stepAtkSpd = v; break;
            default:
                Debug.LogWarning("csEnchant_PosManager : unknown stat " + statName);
                return;
        }

        print("formation " + (m_curFormationIndex + 1).ToString() + " slot " + (slot + 1).ToString() + " " + statName + " : " + v.ToString());
    }

    /// <summary>
    /// After a slot purchase the capacity has grown, so the new slot is shown.
    /// </summary>
    public void OnIncreaseSidekickSlot()
    {
        RefreshSlots();
    }

    public void OnBackButton()
    {
        SaveData();
        SceneManager.LoadScene("Ready");
    }

    /// <summary>
    /// Writes every formation under the keys csSidekickPosManager reads; each one whose toggle is on
    /// is in use ("False").
    /// </summary>
    void SaveData()
    {
        string s;
        string p;

        for (int i = 0; i < m_data.Length; i++)
        {
            s = (i + 1).ToString();
            m_data[i].bDontUse = !GetToggle(i).isOn;
            PlayerPrefs.SetString("Sidekick_Pos_" + s + "_Use", m_data[i].bDontUse ? "True" : "False");

            for (int j = 0; j < m_data[i].pos.Length; j++)
            {
                p = (j + 1).ToString();
                string key = "Sidekick_Pos_" + s + "_" + p;

                PlayerPrefs.SetString(key + "_position", Vector3ToString(m_data[i].pos[j].position));
                PlayerPrefs.SetString(key + "_rotation", Vector3ToString(m_data[i].pos[j].rotation));
                PlayerPrefs.SetInt(key + "_HP", m_data[i].pos[j].stepHp);
                PlayerPrefs.SetInt(key + "_ATK", m_data[i].pos[j].stepAtk);
                PlayerPrefs.SetInt(key + "_ANGLE", m_data[i].pos[j].stepAngle);
                PlayerPrefs.SetInt(key + "_SPD", m_data[i].pos[j].stepSpd);
                PlayerPrefs.SetInt(key + "_ATKSPD", m_data[i].pos[j].stepAtkSpd);
            }
        }

        PlayerPrefs.Save();
        print("formations saved.");
    }
}
