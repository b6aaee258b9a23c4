/*
 * Keeps one AchievementUI row per achievement definition held by QuestController and fills each
 * from the matching progress entry. Rows are created under this transform when needed. They are
 * refilled when the panel is enabled again. After a claim, the reward is granted and the whole
 * list is redrawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementUIController : MonoBehaviour
{
    public AchievementUI UIPrefabs;
    public List<AchievementUI> AllAchieves;

    /// <summary>
    /// OnEnable runs before Start on first activation, so this flag keeps the first fill in Start
    /// and later fills in OnEnable.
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

        // Progress is read by the same index as the definitions, so both lists must have at least
        // as many entries.
        List<AchievementInfo> infos = QuestController.Instance.AchievementData.Infos;

        List<AchiveGameData> listCurrentProgress = QuestController.Instance.AchieveProgress;

        for (int i = 0; i < infos.Count; i++)
        {
            // The pool only grows; rows beyond the current count are left untouched.
            if (i >= AllAchieves.Count)
            {
                var achi = Instantiate(UIPrefabs, transform);
                AllAchieves.Add(achi);
            }

            // Copied because the lambda would otherwise capture the shared loop variable and see
            // its final value.
            var index = i;
            AllAchieves[i].SetupData(infos[i], listCurrentProgress[i], () =>
            {
                QuestController.Instance.GetRewardAchieve(listCurrentProgress[index].Type,
                    AllAchieves[index].transform.position);
                FillData();
            });
        }
    }
}
