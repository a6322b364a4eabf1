/*
 * A base extension that subclasses can override: Init stores the data sheet it is given, the text
 * properties return fixed strings, and it offers no menu items.
 */
using System;
using System.Collections.Generic;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Extensions
{
    public class GDECustomExtension: IGDEExtension
    {
        IGazeDataSheet gazeData;
        public virtual void Init(IGazeDataSheet gazeData)
        {
            this.gazeData = gazeData;
        }

        public virtual string Name {
            get { return "Custom GDE extension"; }
        }

        public virtual string Copyright
        {
            get { return "(c) QuariLix 2016"; }
        }

        public virtual string Description {            
            get { return "Empty GDE extension"; }
        }

        public virtual Dictionary<string, Action> EntryMenuItems {
            // This is null rather than an empty dictionary, so callers reading menu items must
            // handle null.
            get { return null; }
        }        
    }
}
