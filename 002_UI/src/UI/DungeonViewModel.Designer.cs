using Dungeons;
using EZData;
using Skills;
using Stories;
using UnityEngine;

namespace UI
{
    public class DungeonViewModel : UIViewModel
    {
        public DungeonModel Model;

        public DungeonContext Context { get { return (DungeonContext)context; } }

        void Awake()
        {
            state = UIState.Dungeon;
            context = new DungeonContext(Model);

            View.SetContext(context);
            
            Model.ViewModel = this;
        }
    }
}
