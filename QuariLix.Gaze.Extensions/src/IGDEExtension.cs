/*
 * Contract for loadable extensions: Init hands over the data sheet, and the remaining members
 * expose descriptive text and named menu actions.
 */
using System;
using System.Collections.Generic;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Extensions
{
    public interface IGDEExtension
    {        
        void Init(IGazeDataSheet gazeData);
        string Name { get; }
        string Copyright { get; }
        string Description { get; }
        Dictionary<string, Action> EntryMenuItems { get; }
    }
}
