/*
 * Keeps four saved sidekick formations, each with six slot positions, rotations and per-slot stat
 * steps read from PlayerPrefs, and places sidekicks on the child transforms of this object, which
 * act as slot markers. InitSelf has to run before the other methods, because it builds m_data and
 * m_bLoad, parents this object under the owner and applies the first usable formation.
 * OnAddSidekick fills the first free slot, applies that slot's stat bonuses and starts the
 * sidekick there, and SidekickHasDie frees the slot again. ChangePos moves to the next usable
 * formation, repositions the slot children and reapplies bonuses to every tracked sidekick. After
 * each change the marker renderers are shown and then hidden 1.5 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class csSidekickPosManager : MonoBehaviour
{
    /// <summary>
    /// Set from the sidekick capacity in InitSelf. It bounds every loop over slot children and sets
    /// the length of m_bLoad.
    /// </summary>
    public int m_배치포인트갯수;
    // 포지션
    public Vector3[] m_lists;

    public int m_보고싶은인덱스 = 0;
    public bool m_보고싶은인덱스_적용 = false;
    public bool m_현재배치_저장 = false;

    /// <summary>
    /// Index into m_data of the formation now applied. It changes only when a formation with
    /// bDontUse false is chosen.
    /// </summary>
    private int m_curFormationIndex = 0;

    /// <summary>
    /// Sidekicks now placed. OnAddSidekick adds to it, SidekickHasDie removes from it, and
    /// ChangePos reapplies bonuses to each entry.
    /// </summary>
    private List<GameObject> m_sidekicks = new List<GameObject>();
    /// <summary>
    /// One flag per slot, true while a sidekick holds that slot.
    /// </summary>
    public bool[] m_bLoad;

    /// <summary>
    /// Four formations, rebuilt from PlayerPrefs by InitAndLoadData.
    /// </summary>
    [SerializeField]
    _skPos[] m_data;

    /// <summary>
    /// Keys have the form Sidekick_Pos_{formation}_{slot}_..., and both numbers start at 1. A slot
    /// whose position and rotation keys both exist is read from the stored values. Any other slot
    /// gets the matching default position and zero steps, and its rotation is not assigned.
    /// </summary>
    void InitAndLoadData()
    {
        // Three default slots sit on the row z=-1.5 and three on the row z=1.5, spaced 1.5 apart
        // on x.
        Vector3[] def_pos = new Vector3[]{
        new Vector3{x = -1.5f,y =0.0f,z =-1.5f},
        new Vector3{x = 0f,y =0.0f,z =-1.5f},
        new Vector3{x = 1.5f,y =0.0f,z =-1.5f},
        new Vector3{x = 0f,y =0.0f,z =1.5f},
        new Vector3{x = 1.5f,y =0.0f,z =1.5f},
        new Vector3{x = -1.5f,y =0.0f,z =1.5f}
    };

        m_data = new _skPos[4];

        string s;
        string p;

        for (int i = 0; i < m_data.Length; i++)
        {
            s = (i + 1).ToString();

            // A formation starts out marked unusable. A stored _Use string that contains "alse"
            // clears the flag, any other stored value keeps it set, and a missing key leaves it
            // set.
            m_data[i].bDontUse = true;
            if (PlayerPrefs.HasKey("Sidekick_Pos_" + s + "_Use"))
            {
                if (PlayerPrefs.GetString("Sidekick_Pos_" + s + "_Use").Contains("alse"))
                {
                    m_data[i].bDontUse = false;
                }
                else
                {
                    m_data[i].bDontUse = true;
                }
            }

            m_data[i].pos = new _position[6];

            for (int q = 0; q < 6; q++)
            {
                transform.GetChild(q).GetComponent<MeshRenderer>().enabled = false;
            }

            for (int q = 0; q < 6; q++)
            {
                transform.GetChild(q).GetComponent<MeshRenderer>().enabled = false;
            }

            // Markers are shown only for the first capacity-count slots.
            for (int q = 0; q < csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity(); q++)
            {
                transform.GetChild(q).GetComponent<MeshRenderer>().enabled = true;
            }

            for (int j = 0; j < m_data[i].pos.Length; j++)
            {
                p = (j + 1).ToString();
                if (PlayerPrefs.HasKey("Sidekick_Pos_" + s + "_" + p + "_position") && PlayerPrefs.HasKey("Sidekick_Pos_" + s + "_" + p + "_rotation"))
                {
                    string posString = PlayerPrefs.GetString("Sidekick_Pos_" + s + "_" + p + "_position");
                    // Example: "1.5,0,-1.5" splits into three parts and becomes (1.5, 0, -1.5).
                    // Fewer than three parts, or a part that is not a number, throws here.
                    string[] posSplited = posString.Split(',');
                    m_data[i].pos[j].position = new Vector3(float.Parse(posSplited[0], CultureInfo.InvariantCulture), float.Parse(posSplited[1], CultureInfo.InvariantCulture), float.Parse(posSplited[2], CultureInfo.InvariantCulture));

                    string rotString = PlayerPrefs.GetString("Sidekick_Pos_" + s + "_" + p + "_rotation");
                    string[] rotSplited = rotString.Split(',');
                    m_data[i].pos[j].rotation = new Vector3(float.Parse(rotSplited[0], CultureInfo.InvariantCulture), float.Parse(rotSplited[1], CultureInfo.InvariantCulture), float.Parse(rotSplited[2], CultureInfo.InvariantCulture));

                    // GetInt returns 0 for a missing key, so only the position and rotation keys
                    // decide which branch runs.
                    m_data[i].pos[j].stepHp = PlayerPrefs.GetInt("Sidekick_Pos_" + s + "_" + p + "_HP");
                    m_data[i].pos[j].stepAtk = PlayerPrefs.GetInt("Sidekick_Pos_" + s + "_" + p + "_ATK");
                    m_data[i].pos[j].stepAngle = PlayerPrefs.GetInt("Sidekick_Pos_" + s + "_" + p + "_ANGLE");
                    m_data[i].pos[j].stepSpd = PlayerPrefs.GetInt("Sidekick_Pos_" + s + "_" + p + "_SPD");
                    m_data[i].pos[j].stepAtkSpd = PlayerPrefs.GetInt("Sidekick_Pos_" + s + "_" + p + "_ATKSPD");
                }
                else
                {
                    m_data[i].pos[j].position = def_pos[j];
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
    /// Order matters here. Data is loaded before any formation is applied, and m_bLoad is sized
    /// from the capacity before any sidekick can be added. A capacity of zero or less logs an error
    /// and destroys the object, and m_bLoad is never created.
    /// </summary>
    void InitSelf(Transform owner)
    {
        InitAndLoadData();

		m_배치포인트갯수 = csSingleton<CurrentData>.instance.GetCurrentSidekickCapacity();

        if (m_배치포인트갯수 <= 0)
        {
            Debug.LogError("error #0008");
            Destroy(this.gameObject);
            return;
        }

        m_bLoad = new bool[m_배치포인트갯수];
        // A new bool array already starts all false, so every slot begins free.
        m_bLoad.Initialize();

        transform.SetParent(owner);
        transform.localPosition = Vector3.zero;

        // Passes this manager to the owner through a message. Nothing fails if the owner has no
        // receiver for it.
        owner.SendMessage("SetSidekickPosManager", this, SendMessageOptions.DontRequireReceiver);
        

        SetFirstFormation();
        ShowPosImage(true);
    }

    /// <summary>
    /// Applies the lowest-index formation whose bDontUse is false to the first m_배치포인트갯수 children.
    /// If no formation is usable, the index and the child transforms stay as they were.
    /// </summary>
    void SetFirstFormation()
    {
        for (int i = 0; i < m_data.Length; i++)
        {
            if (m_data[i].bDontUse == false)
            {
                m_curFormationIndex = i;

                for (int j = 0; j < m_배치포인트갯수; j++)
                {
                    transform.GetChild(j).localPosition = m_data[i].pos[j].position;
                    transform.GetChild(j).localEulerAngles = m_data[i].pos[j].rotation;
                }
                break;
            }
        }

    }

    /// <summary>
    /// Each call schedules another HidePosImage 1.5 seconds later and does not cancel any earlier
    /// pending call. Even a call with false therefore ends with the markers hidden.
    /// </summary>
    void ShowPosImage(bool bShow)
    {
        for (int i = 0; i < m_배치포인트갯수; i++)
        {
            transform.GetChild(i).GetComponent<MeshRenderer>().enabled = bShow;
        }

        this.Invoke("HidePosImage", 1.5f);
    }

    void HidePosImage()
    {
        for (int i = 0; i < m_배치포인트갯수; i++)
        {
            transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// Searches from the formation after the current one up to the end, then wraps and searches
    /// from 0 up to, but not including, the current index. Example: with current 2 and only
    /// formations 0 and 2 usable, the first pass checks 3 and the second pass picks 0. If only the
    /// current formation is usable, both passes miss and it stays applied, but bonuses are still
    /// reapplied and the markers shown.
    /// </summary>
    public void ChangePos()
    {
        int nextIndex = 0;

        if (m_curFormationIndex + 1 >= m_data.Length)
        {
            nextIndex = 0;
        }
        else
        {
            nextIndex = m_curFormationIndex + 1;
        }

        bool bFound = false;

        for (int i = nextIndex; i < m_data.Length; i++)
        {
            if (m_data[i].bDontUse == false)
            {
                m_curFormationIndex = i;

                for (int j = 0; j < m_배치포인트갯수; j++)
                {
                    transform.GetChild(j).localPosition = m_data[i].pos[j].position;
                    transform.GetChild(j).localEulerAngles = m_data[i].pos[j].rotation;
                }

                bFound = true;
                break;
            }
        }

        if (bFound == false)
        {
            for (int i = 0; i < m_curFormationIndex; i++)
            {
                if (m_data[i].bDontUse == false)
                {
                    m_curFormationIndex = i;

                    for (int j = 0; j < m_배치포인트갯수; j++)
                    {
                        transform.GetChild(j).localPosition = m_data[i].pos[j].position;
                        transform.GetChild(j).localEulerAngles = m_data[i].pos[j].rotation;
                    }

                    bFound = true;
                    break;
                }
            }
        }

        // Each sidekick's bonus is read for its own slot, from GetMyIndex, in the new formation:
        // the CurrentData per-step modifier times that slot's step count. Example:
        // sidekick_modify_hp of 10 with stepHp 3 gives addHp 30. The first argument here is true,
        // while OnAddSidekick passes false.
        for (int i = 0; i < m_sidekicks.Count; i++)
        {
            int index = m_sidekicks[i].GetComponent<csSidekickCtrl>().GetMyIndex();
            int addAngle = csSingleton<CurrentData>.instance.sidekick_modify_angle * m_data[m_curFormationIndex].pos[index].stepAngle;
            int addHp = csSingleton<CurrentData>.instance.sidekick_modify_hp * m_data[m_curFormationIndex].pos[index].stepHp;
            int addAtk = csSingleton<CurrentData>.instance.sidekick_modify_atk * m_data[m_curFormationIndex].pos[index].stepAtk;
            float addAtkSpd = csSingleton<CurrentData>.instance.sidekick_modify_atkSpd * m_data[m_curFormationIndex].pos[index].stepAtkSpd;
            float addSpd = csSingleton<CurrentData>.instance.sidekick_modify_spd * m_data[m_curFormationIndex].pos[index].stepSpd;
            m_sidekicks[i].GetComponent<csCharStats>().ModifySidekickEnchant(true, addHp, addAngle, addAtk, addSpd, addAtkSpd);
        }

        ShowPosImage(true);
    }

    /// <summary>
    /// When every slot is taken, this logs a warning and returns 0. CanLoadSidekick reports whether
    /// any free slot exists.
    /// </summary>
    int GetEmptySlotIndex()
    {
        for (int i = 0; i < m_bLoad.Length; i++)
        {
            if (m_bLoad[i] == false)
            {
                return i;
            }
        }
        
        Debug.LogWarning("warning #0008");
        return 0;
    }

    /// <summary>
    /// Fills the first free slot. It computes that slot's bonuses from the current formation,
    /// starts the sidekick on the slot's child transform with the slot index, then records the
    /// sidekick and marks the slot as taken. ChangePos later reads the slot back through
    /// GetMyIndex.
    /// </summary>
    public void OnAddSidekick(GameObject newSidekick)
    {
        int index = GetEmptySlotIndex();

        csSingleton<SidekickManager>.instance.DiscountHelp();

        int addAngle = csSingleton<CurrentData>.instance.sidekick_modify_angle * m_data[m_curFormationIndex].pos[index].stepAngle;
        int addHp = csSingleton<CurrentData>.instance.sidekick_modify_hp * m_data[m_curFormationIndex].pos[index].stepHp;
        int addAtk = csSingleton<CurrentData>.instance.sidekick_modify_atk * m_data[m_curFormationIndex].pos[index].stepAtk;
        float addAtkSpd = csSingleton<CurrentData>.instance.sidekick_modify_atkSpd * m_data[m_curFormationIndex].pos[index].stepAtkSpd;
        float addSpd = csSingleton<CurrentData>.instance.sidekick_modify_spd * m_data[m_curFormationIndex].pos[index].stepSpd;
        newSidekick.GetComponent<csCharStats>().ModifySidekickEnchant(false, addHp, addAngle, addAtk, addSpd, addAtkSpd);
        newSidekick.GetComponent<csSidekickCtrl>().StartSidekick(transform.GetChild(index).transform, index);

        m_sidekicks.Add(newSidekick);
        m_bLoad[index] = true;

        ShowPosImage(true);
    }

    /// <summary>
    /// Frees the slot and stops tracking the sidekick, so later ChangePos calls no longer update
    /// it.
    /// </summary>
    public void SidekickHasDie(int index, GameObject sidekick)
    {
        m_bLoad[index] = false;
        m_sidekicks.Remove(sidekick);
    }

    /// <summary>
    /// Returns true as soon as any slot is free. When all slots are full it prints a message and
    /// returns false.
    /// </summary>
    public bool CanLoadSidekick()
    {
        for (int i = 0; i < m_bLoad.Length; i++)
        {
            if (m_bLoad[i] == false)
            {
                return true;
            }
        }

        print("cannot load. 자리꽉참.");

        return false;
    }
}
