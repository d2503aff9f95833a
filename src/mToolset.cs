// The toolset namespace that StringController and IntThicknessProfilController import.
namespace mToolset
{
}
