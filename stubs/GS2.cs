// Stand-in for the GS2 namespace that src/RunnerTutorialUI.cs names in a using line and never uses.
namespace GS2 {}
