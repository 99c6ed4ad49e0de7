/*
 * Holds a subnet's name and Guid string, and is passed across application domains by reference.
 */
using System;

namespace Obrotro.Console.Common
{
    public class ADSubnetModel : MarshalByRefObject
    {
        public string Name { get; set; }
        public string Guid { get; set; }
    }
}
