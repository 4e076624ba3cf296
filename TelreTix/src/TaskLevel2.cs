using System.Collections.Generic;

namespace TelreTix
{
    /// <summary>
    /// One task of the EV tree (level 2): its label and one <see cref="TaskLevel3"/> per resource.
    /// </summary>
    public class TaskLevel2
    {
        public string ResourceNamewDesc;
        public List<TaskLevel3> taskLevel3;
    }
}
