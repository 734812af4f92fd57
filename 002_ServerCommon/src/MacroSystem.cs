/*
 * Holds macro state as public fields only. The constructor creates just the empty ActiveGameType
 * list, so flags start false, counters at zero and ReadyTimer null until a caller sets them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MacroSystem 
{
    public MacroType Type;
    public int MacroStartCount;
    public int MacroResultCount;
    public int CardSelectCount;
    public float CardDecisionCount;

    public bool isRunning;

    public bool isFailed;

    public bool isChat;

    public IEnumerator ReadyTimer;
    public bool bReadyTimer;
    public float ReadyCoolTime;

    public List<GAME_TYPE> ActiveGameType;

    public MacroSystem()
    {
        ActiveGameType = new List<GAME_TYPE>();
    }
}
