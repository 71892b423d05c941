// Stand-in for Rewired, the input package: CrabMovement imports it and uses nothing from it.
namespace Rewired
{
}
