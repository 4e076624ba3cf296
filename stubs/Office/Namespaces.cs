namespace Microsoft.Office.Interop.Excel { class _Placeholder {} }
namespace Microsoft.Office.Core { class _Placeholder {} }
namespace Microsoft.Office.Tools { class _Placeholder {} }
namespace Microsoft.Office.Tools.Ribbon { class _Placeholder {} }
namespace Microsoft.Office.Tools.Excel { class _Placeholder {} }
namespace Microsoft.VisualStudio.Tools.Applications.Runtime { class _Placeholder {} }
