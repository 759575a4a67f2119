/*
 * Event arguments that carry a level number, set only through the constructor.
 */
using System;
using UnityEngine;

public class LevelReachedEventArgs : EventArgs
{
    
    
    public int Number { get; private set; }

    public LevelReachedEventArgs(int number)
    {
        
        Number = number;
    }
    
}
