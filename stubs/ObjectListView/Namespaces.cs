namespace BrightIdeasSoftware { class _Placeholder {} }
