/*
 * Builds a four-level tree in which libraries contain families, families contain FBoxes, and
 * FBoxes contain references. Each level's AddObject creates a child of the next level, appends it
 * to the parent's _list and returns it so the caller can add that child's own children.
 * UpdFBoxReference has no AddObject and is a leaf. All levels share the name, version, status,
 * selection and state fields of UpdateObject.
 */
using System.Collections.Generic;

namespace ElveRo.PG5.OnlineWindow
{
    public class UpdateObject
    {
        public string _sName;
        public string _sUsedVersion;
        public string _sExistingVersion;
        public string _sStatus;
        public string _sFile;
        public object _Tag;
        /// <summary>
        /// Typed as the base class, so only the AddObject that created a child decides its level.
        /// </summary>
        public List<UpdateObject> _list = new List<UpdateObject>();

        /// <summary>
        /// Starts as None; None, Selected and Updated have the values 0, 1 and 2.
        /// </summary>
        public UpdateState _Update;
        public enum UpdateState {None,Selected,Updated}
        public int _Error;
        public States _iState;
        /// <summary>
        /// Explicit codes 0 to 3, with None as the default.
        /// </summary>
        public enum States{None=0,Error=1,Warning=2,OK=3}
        /// <summary>
        /// Leaves all strings null; the four-argument constructor fills name, versions and status.
        /// </summary>
        public UpdateObject()
        {
        }
        public UpdateObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
        {
            _sName = sName;
            _sUsedVersion = sUsedVersion;
            _sExistingVersion = sExistingVersion;
            _sStatus = sStatus;

        }


    }

    public class UpdLibraryObject : UpdateObject
    {
        public UpdLibraryObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
            : base(sName, sUsedVersion, sExistingVersion, sStatus)
        {
        }

        public UpdFamilyObject AddObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
        {
            UpdFamilyObject obj = new UpdFamilyObject(sName, sUsedVersion, sExistingVersion, sStatus);

            _list.Add(obj);

            return obj;
        }
    }
    public class UpdFamilyObject : UpdateObject
    {
        public UpdFamilyObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
            : base(sName, sUsedVersion, sExistingVersion, sStatus)
        {
        }

        public UpdFBoxObject AddObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
        {
            UpdFBoxObject obj = new UpdFBoxObject(sName, sUsedVersion, sExistingVersion, sStatus);

            _list.Add(obj);

            return obj;
        }
    }
    public class UpdFBoxObject : UpdateObject
    {
        public UpdFBoxObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
            : base(sName, sUsedVersion, sExistingVersion, sStatus)
        {
        }

        public UpdFBoxReference AddObject(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
        {
            UpdFBoxReference obj = new UpdFBoxReference(sName, sUsedVersion, sExistingVersion, sStatus);

            _list.Add(obj);
            
            return obj;
        }
    }
    public class UpdFBoxReference : UpdateObject
    {
        public UpdFBoxReference(string sName, string sUsedVersion, string sExistingVersion, string sStatus)
            : base(sName, sUsedVersion, sExistingVersion, sStatus)
        {
        }
    }
}
