// Stand-in for the Boo language runtime, which no registry serves: three scripts import these
// namespaces and use nothing in them, so they are declared empty.
namespace Boo.Lang
{
}

namespace Boo.Lang.Runtime
{
}
