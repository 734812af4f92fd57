// Stand-in for the publisher's C2SModule SDK: the key/value arguments and answers of its calls.
using System.Collections.Generic;

namespace C2SModule
{
    public class Parameter : Dictionary<string, object>
    {
    }
}
