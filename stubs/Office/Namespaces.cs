namespace Microsoft.Office.Interop.Excel { class _Placeholder {} }
namespace Microsoft.Office.Interop.MSProject { class _Placeholder {} }
