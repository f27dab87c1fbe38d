// Stand-in for the LitJson library: the game only names it in `using LitJson;` lines, so an empty namespace serves.
namespace LitJson { }
