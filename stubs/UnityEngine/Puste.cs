// Zastępnik (stand-in) Unity: przestrzenie nazw, które skrypty importują, a z których nic nie biorą;
// każda ma jedną pustą klasę wewnętrzną, bez której nie istnieje w bibliotece.
namespace Boo.Lang { internal static class Puste { } }
namespace Boo.Lang.Runtime { internal static class Puste { } }
namespace UnityScript.Lang { internal static class Puste { } }
