/*
 * An empty class with no fields or methods.
 */
using UnityEngine;

namespace Alrenix.Framework.Saving
{
    public class SaveIdentifier
    {

    }
}
