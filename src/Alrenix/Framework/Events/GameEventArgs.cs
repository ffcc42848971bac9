using UnityEngine;
using System;

namespace Alrenix.Framework.Events
{
	public class GameEventArgs : EventArgs
	{
        private object[] args;

        //Constructor, with an object array as a parameter, so any amount and type of args are possible.
        public GameEventArgs(params object[] args)
        {
            // The array is stored, not copied, so later changes by the caller show through.
            this.args = args; 
        }

        /// <summary>
        /// Returns the full object array.
        /// </summary>
        public object[] GetArgs()
        {
            return args;
        }

        /// <summary>
        /// Returns a specific argument. In case no arg is found at a specified index, returns null.
        /// </summary>
        public object GetArg(int index)
        {
            // Only the upper bound is checked, so a negative index throws.
            if (index < args.Length)
            {
                return args[index];
            }
            return null;
        }

        public string ArgsToString()
        {
            string argString = string.Empty;
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                {
                    argString += ", ";
                }
                    
                
                // Every element must be non-null, because ToString is called on each.
                argString += "Arg " + i + ": " + args[i].ToString();
                
            }
            return argString;
        }

        
	}

	
}
