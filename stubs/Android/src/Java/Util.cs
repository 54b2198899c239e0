// Stand-in for java.util.ArrayList, as the map's polygon options take a hole's points.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object, IEnumerable
    {
        private readonly List<object> items;

        public ArrayList(ICollection items) { this.items = items.Cast<object>().ToList(); }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
