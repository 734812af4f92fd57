/*
 * Places the current scene's treasure boxes on marker objects that sit under this object. Awake
 * collects and hides every MeshRenderer beneath it. The first Update outside the PvP-style game
 * types finds the BattleManager and runs InitBoxPattern once. InitBoxPattern reads the current
 * scene's treasure list, matches each entry to a child by name, and passes that child's transform
 * with its parameter to BattleManager.AddTreasureBox.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxPatternManager : MonoBehaviour
{
    private BattleManager       pBattleManager;
    private List<MeshRenderer>  TreasureBoxPatternList;
    private bool IsPatternCreate = false;
    void Awake()
    {
        TreasureBoxPatternList = new List<MeshRenderer>();

        // GetComponentsInChildren also returns a renderer on this object itself. The renderers are
        // hidden at once and are kept only so their transforms can later be matched by name.
        MeshRenderer[] InChildList = transform.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < InChildList.Length; ++i)
        {
            TreasureBoxPatternList.Add(InChildList[i]);

            InChildList[i].enabled = false;
        }

        pBattleManager = null;

        IsPatternCreate = false;
    }
    

    void Update()
    {
        // In PvP, guild PvP and arena tournament games this returns before any lookup, so no boxes
        // are ever placed.
        if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE ||
            ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
        {
            return;
        }

        if (pBattleManager == null)
        {
            pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
        }

        if (!IsPatternCreate)
        {
            InitBoxPattern();

            // The flag is set even when InitBoxPattern returned early, so a missing or too-short
            // scene list is not retried.
            IsPatternCreate = true;
        }
    


    }
    
    void  InitBoxPattern()
    {
        SceneInfo                       pSceneParameter = null;
        ServerCommon.TreasureBoxParameter pTreaureParameter  = null;

        int             CurrentSceneNum = 0;
        string          TreasurePosIdx  = string.Empty;

        CurrentSceneNum = ManagerCS.instance.CurrentSceneNumber;


        if (ManagerCS.instance.SceneInfo_List == null)
        {
            Debug.Log("<< DungeonInfo_Data.zoneInfo_List NULL >>");
            return;
        }

        // The scene number is an index into the list. With 3 scenes, number 3 or higher logs and
        // returns.
        if (ManagerCS.instance.SceneInfo_List.Count <= CurrentSceneNum)
        {
            Debug.Log("BoxPatternManager Now Map =" + CurrentSceneNum + " Total Map = " + ManagerCS.instance.SceneInfo_List.Count );
            return;
        }

        //전투씬이다...
        pSceneParameter = ManagerCS.instance.SceneInfo_List[CurrentSceneNum];

        for (int i = 0; i < pSceneParameter.TreasureBoxInfo_List.Count ; ++i)
        {
            pTreaureParameter = pSceneParameter.TreasureBoxInfo_List[i];

            // A box with posidx 2 is matched to a child named "BoxPattern_2".
            TreasurePosIdx = "BoxPattern_" + pTreaureParameter.posidx;

            for(int j = 0; j < TreasureBoxPatternList.Count; ++j )
            {
                if (TreasureBoxPatternList[j] == null)
                {
                    continue;
                }
                
                // Every child with a matching name gets a box, so duplicate names produce several
                // AddTreasureBox calls for one entry.
                if (TreasurePosIdx.Equals(TreasureBoxPatternList[j].transform.name ))
                {
                    //박스를 생성...
                    Debug.Log("박스번호 : " + i + " 생성");
                    pBattleManager.AddTreasureBox(TreasureBoxPatternList[j].transform, pTreaureParameter);
                }
            
            }

        }

       


    }


}
