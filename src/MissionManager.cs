/*
 * Tracks a linear chain of missions. Only actions reported with the current mission's id count,
 * and reaching that mission's required count moves on. It then shows the completion text for 3
 * seconds, followed by the next description. Other scripts reach it through the static Instance
 * set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public int currentMission;
    public Text textMission;
    bool[] missions;

    public string[] missionDescription;

    public string missionCompleteDescr;

    int[] missionCount;
    public int[] missionNeedCount;

    static MissionManager instance;
    public static MissionManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        missionCount = new int[12];
        missions = new bool[12];

        textMission.text = missionDescription[currentMission];
    }

    public void MissionAction(int id)
    {
        if (currentMission == id)
        {
            missionCount[id]++;
            // Example: with missionNeedCount[0] = 5, the fifth MissionAction(0) while mission 0 is
            // current advances to mission 1.
            if (missionCount[id] >= missionNeedCount[id])
            {
                currentMission++;
                missions[id] = true;

                StartCoroutine(CheckMissions());
            }
        }
    }

    /// <summary>
    /// Sets the mission without touching missionCount, so any count already stored for it stays.
    /// </summary>
    public void LoadCurrentMission(int curMis)
    {
        currentMission = curMis;
        UpdateGUI();
    }

    IEnumerator CheckMissions()
    {
        textMission.text = missionCompleteDescr;

        yield return new WaitForSeconds(3);

        UpdateGUI();
    }

    void UpdateGUI()
    {
        // missionDescription needs an entry for every index currentMission can reach.
        textMission.text = missionDescription[currentMission];
    }
}
