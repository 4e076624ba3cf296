namespace Microsoft.Office.Interop.MSProject { class _Placeholder {} }
