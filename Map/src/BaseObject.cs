using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Map
{
    public class BaseObject
    {
        static int CurID = 1;
        static public Dictionary<int, BaseObject> Objects = new Dictionary<int, BaseObject>();
        public string Name;
        public int ID = 1;
        protected BaseObject(int id = 0)
        {
            // An explicit nonzero id is kept as given, and CurID moves past it so that a later auto
            // id cannot collide with it.
            ID = id != 0 ? id : CurID++;
            if (ID >= CurID)
                CurID = ID + 1;
            // Dictionary.Add throws on a duplicate ID, so the constructor fails when an id is
            // already registered.
            Objects.Add(ID, this);
        }
        public virtual void Delete()
        {
            Objects.Remove(ID);
        }
    }
}
