using System;

namespace AdmConfigurator.Annotations
{
	/// <summary>
	/// Specifies the condition of an assertion.
	/// </summary>
	public enum AssertionConditionType
	{
		/// <summary>
		/// The value is an arbitrary logical expression.
		/// </summary>
		IS_TRUE = 0,

		/// <summary>
		/// The value is a negation of an arbitrary expression.
		/// </summary>
		IS_FALSE = 1,

		/// <summary>
		/// The value is a <c>null</c> reference.
		/// </summary>
		IS_NULL = 2,

		/// <summary>
		/// The value is not a <c>null</c> reference.
		/// </summary>
		IS_NOT_NULL = 3
	}

	/// <summary>
	/// Specifies the targets of implicit use.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Only the entity marked with the attribute is treated as implicitly used.
		/// </summary>
		Default = Itself,

		/// <summary>
		/// Only the entity marked with the attribute is treated as implicitly used.
		/// </summary>
		Itself = 1,

		/// <summary>
		/// Indicates implicit use of all members inside a marked type (not including inherited members).
		/// </summary>
		Members = 2,

		/// <summary>
		/// Indicates implicit use of the marked type and all its members (not including inherited members).
		/// </summary>
		WithMembers = Itself | Members
	}

	/// <summary>
	/// Specifies the <see cref="ImplicitUseKindFlags"/> when an implicitly used entity is accessed.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default kind: access, assignment and instantiation with fixed constructor signature.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>
		/// The marked entity is marked as used when it is accessed.
		/// </summary>
		Access = 1,

		/// <summary>
		/// The marked entity is marked as used when it is assigned.
		/// </summary>
		Assign = 2,

		/// <summary>
		/// The entity stays used-implicitly even after it is instantiated with fixed constructor signature,
		/// e.g. with <c>new MyClass()</c> in C#.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>
		/// The entity stays used-implicitly even after it is instantiated,
		/// e.g. via factory like <c>Injected&lt;MyClass&gt;()</c> in C#,
		/// with arbitrary constructor signature.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8
	}

	/// <summary>
	/// Specifies how a collection is accessed.
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		/// <summary>
		/// The collection is not accessed.
		/// </summary>
		None = 0,

		/// <summary>
		/// Only the collection value is treat as accessed.
		/// </summary>
		Read = 1,

		/// <summary>
		/// Indicates that modification of collection content is considered as an access.
		/// </summary>
		ModifyExistingContent = 2,

		/// <summary>
		/// Indicates that modification of collection content, or adding new content,
		/// is considered as an access.
		/// </summary>
		UpdatedContent = ModifyExistingContent | 4
	}
}
