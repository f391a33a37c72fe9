using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GraphicSeed : ScriptableObject {

	public GraphicModule[] backgrounds;
	public GraphicModule[] backgroundsTransitions;

	[System.Serializable]
	public class BlockModule{
		public string name;
		public GraphicModule[] prefabs;
		[HideInInspector]
		public int lastRandom = -1;

		public BlockModule(string n){
			name = n;
		}
	}

	public BlockModule[] platforms = new BlockModule[] {
			new BlockModule("Basic"),
			new BlockModule("Basic Down"),
			new BlockModule("Basic Up"),
			new BlockModule("Trampoline"),
			new BlockModule("Slide"),
			new BlockModule("Hanging"),
			new BlockModule("Collapsable"),
			new BlockModule("Falling"),
			new BlockModule("Floating"),
	};

	public BlockModule[] traps = new BlockModule[] {
			new BlockModule("Wall"),
			new BlockModule("Roll"),
			new BlockModule("Bullet"),
			new BlockModule("Boulder"),
			new BlockModule("Ground"),
			new BlockModule("Fall")
	};
}
