/*
 * Builds and refreshes one MissionUI row per entry in QuestController's current mission list. It
 * pairs each row with the progress entry at the same index and adds rows under this transform as
 * needed. A claim grants the reward by index and then refills every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionUIController : MonoBehaviour
{
    public MissionUI UIPrefabs;
    public List<MissionUI> AllMission;

    /// <summary>
    /// Lets Start handle the first fill and OnEnable handle later reopenings.
    /// </summary>
    private bool _isLoaded;

    void Start()
    {
        _isLoaded = true;
        FillData();
    }

    private void OnEnable()
    {
        if (_isLoaded)
        {
            FillData();
        }
    }

    void FillData()
    {
        if (!QuestController.Instance)
        {
            return;
        }

        List<MissionInfo> infos = QuestController.Instance.CurrentMission;

        // Indexed alongside infos, so it needs at least as many entries.
        List<CurrentMission> listCurrentProgress = QuestController.Instance.MissionProgress;

        for (int i = 0; i < infos.Count; i++)
        {
            if (i >= AllMission.Count)
            {
                var missionUI = Instantiate(UIPrefabs, transform);
                AllMission.Add(missionUI);
            }

            // A per-iteration copy, so each claim callback keeps its own row index.
            var index = i;
            AllMission[i].SetupData(infos[i], listCurrentProgress[i], () =>
            {
                // Missions are claimed by list index and row position, unlike achievements, which
                // pass a type.
                QuestController.Instance.GetRewardMission(index,
                    AllMission[index].transform.position);
                FillData();
            });
        }
    }
}
