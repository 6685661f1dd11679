/*
 * Design-time service that edits the script's code-beside CodeDOM instead of source text. Every
 * call first looks up the target class in WorkflowLoader.CodeBesideCCU by full or short name, and
 * does nothing when the class is absent. Members are then matched by name alone, so a field, a
 * property and an event sharing a name collide. Renames and type changes are done by removing the
 * old member and creating a new one.
 */
using System;
using System.CodeDom;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;

namespace Quest.Toad.Workflow.UI
{
	/// <summary>
	/// Member creation of the script designer: fields, properties and events the designer asks
	/// for go into the script's code-beside class (WorkflowLoader.CodeBesideCCU), and a renamed
	/// class is renamed there. Scripts carry no code to show.
	/// </summary>
	internal sealed class MemberCreationService : IMemberCreationService
	{
		private readonly IServiceProvider serviceProvider;
		/// <summary>
		/// All edits land in the loader's code unit, so they are visible to whatever reads
		/// CodeBesideCCU afterward.
		/// </summary>
		private readonly WorkflowLoader loader;

		public MemberCreationService(IServiceProvider serviceProvider, WorkflowLoader loader)
		{
			this.serviceProvider = serviceProvider;
			this.loader = loader;
		}

		private CodeTypeDeclaration FindType(string className)
		{
			foreach (CodeNamespace ns in loader.CodeBesideCCU.Namespaces)
			{
				foreach (CodeTypeDeclaration type in ns.Types)
				{
					string fullName = string.IsNullOrEmpty(ns.Name) ? type.Name : ns.Name + "." + type.Name;
					// Either form matches: Scripts.Script1 is found by that full name or by
					// Script1 alone; with duplicate short names the first in namespace order wins.
					if (fullName == className || type.Name == className)
					{
						return type;
					}
				}
			}
			return null;
		}

		private CodeTypeMember FindMember(string className, string memberName)
		{
			CodeTypeDeclaration type = FindType(className);
			if (type != null)
			{
				foreach (CodeTypeMember member in type.Members)
				{
					// Matches on name only and takes the first hit: overloads and member kinds are
					// not told apart.
					if (member.Name == memberName)
					{
						return member;
					}
				}
			}
			return null;
		}

		private void RemoveMember(string className, string memberName)
		{
			CodeTypeMember member = FindMember(className, memberName);
			if (member != null)
			{
				// FindType is called again to reach the owning collection; it returns the same
				// declaration that FindMember searched.
				FindType(className).Members.Remove(member);
			}
		}

		public void CreateField(string className, string fieldName, Type fieldType, Type[] genericParameterTypes, MemberAttributes attributes, CodeSnippetExpression initializationExpression, bool overwriteExisting)
		{
			CodeTypeDeclaration type = FindType(className);
			// An existing member is kept unless overwriteExisting is set; in that case the old
			// member is removed and the new field is added at the end.
			if (type == null || (FindMember(className, fieldName) != null && !overwriteExisting))
			{
				return;
			}
			RemoveMember(className, fieldName);
			CodeMemberField field = new CodeMemberField(fieldType, fieldName);
			field.Attributes = attributes;
			field.InitExpression = initializationExpression;
			type.Members.Add(field);
		}

		public void CreateProperty(string className, string propertyName, Type propertyType, AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty, bool isAttached, Type ownerType, bool isReadOnly)
		{
			CodeTypeDeclaration type = FindType(className);
			// Unlike CreateField, an existing member of that name is never replaced.
			if (type == null || FindMember(className, propertyName) != null)
			{
				return;
			}
			CodeMemberProperty property = new CodeMemberProperty();
			property.Name = propertyName;
			property.Type = new CodeTypeReference(propertyType);
			property.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			type.Members.Add(property);
		}

		public void CreateEvent(string className, string eventName, Type eventType, AttributeInfo[] attributes, bool emitDependencyProperty)
		{
			CodeTypeDeclaration type = FindType(className);
			if (type == null || FindMember(className, eventName) != null)
			{
				return;
			}
			CodeMemberEvent memberEvent = new CodeMemberEvent();
			memberEvent.Name = eventName;
			memberEvent.Type = new CodeTypeReference(eventType);
			memberEvent.Attributes = MemberAttributes.Public | MemberAttributes.Final;
			type.Members.Add(memberEvent);
		}

		public void UpdateTypeName(string oldClassName, string newClassName)
		{
			CodeTypeDeclaration type = FindType(oldClassName);
			if (type != null)
			{
				int dot = newClassName.LastIndexOf('.');
				// Only the last segment is kept: Scripts.Script2 renames the class to Script2 and
				// leaves its namespace as it was.
				type.Name = dot >= 0 ? newClassName.Substring(dot + 1) : newClassName;
			}
		}

		public void UpdateBaseType(string className, Type baseType)
		{
			CodeTypeDeclaration type = FindType(className);
			if (type != null)
			{
				// All base types are replaced by the single new one.
				type.BaseTypes.Clear();
				type.BaseTypes.Add(new CodeTypeReference(baseType));
			}
		}

		public void UpdateProperty(string className, string oldPropertyName, Type oldPropertyType, string newPropertyName, Type newPropertyType, AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty)
		{
			// Remove then create: if another member already holds the new name, the old property
			// is gone and nothing is added in its place.
			RemoveMember(className, oldPropertyName);
			CreateProperty(className, newPropertyName, newPropertyType, attributes, emitDependencyProperty, isMetaProperty, false, null, false);
		}

		public void UpdateEvent(string className, string oldEventName, Type oldEventType, string newEventName, Type newEventType, AttributeInfo[] attributes, bool emitDependencyProperty, bool isMetaProperty)
		{
			// Same order as UpdateProperty, with the same outcome when the new event name is
			// already taken.
			RemoveMember(className, oldEventName);
			CreateEvent(className, newEventName, newEventType, attributes, emitDependencyProperty);
		}

		public void RemoveProperty(string className, string propertyName, Type propertyType)
		{
			RemoveMember(className, propertyName);
		}

		public void RemoveEvent(string className, string eventName, Type eventType)
		{
			RemoveMember(className, eventName);
		}

		public void ShowCode(Activity activity, string methodName, Type delegateType)
		{
		}

		public void ShowCode()
		{
		}
	}
}
