using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace TordeRel.CheatGui
{
    /// <summary>
    /// The cheat panel. It starts disabled; CheatGuiButton enables it when Cheat allows the GUI, and its Close button
    /// disables it. While enabled, OnGUI lists the live service components (initialised InitializationBehaviours and
    /// SingletonMonoBehaviours) that have cheat members, one header toggle each. The open one shows its
    /// [CheatGuiDisplayable] fields and properties with their values (editable ones as a toggle or text field), a
    /// button for each [CheatGuiInvokable] method and the rows of its [CheatGuiCustomContent] methods.
    /// </summary>
    public class CheatGui : SingletonMonoBehaviour<CheatGui>
    {
        /// <summary>Row heights for buttons and for text lines; set from the screen height with the styles.</summary>
        public static float buttonHeight;
        public static float lineHeight;

        /// <summary>The styles of the panel, for the custom content to draw with; made in the first OnGUI.</summary>
        public static GUIStyle labelStyle;
        public static GUIStyle buttonStyle;
        public static GUIStyle toggleStyle;
        public static GUIStyle argumentTextInputStyle;

        private const float indent = 10f;

        private const BindingFlags memberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The cheat members of one component type.</summary>
        private class Members
        {
            public readonly List<MemberInfo> displayables = new List<MemberInfo>();
            public readonly List<MethodInfo> invokables = new List<MethodInfo>();
            public readonly List<MethodInfo> customContents = new List<MethodInfo>();

            public bool isEmpty
            {
                get { return displayables.Count == 0 && invokables.Count == 0 && customContents.Count == 0; }
            }
        }

        private static readonly Dictionary<Type, Members> membersByType = new Dictionary<Type, Members>();

        /// <summary>The component whose section is open.</summary>
        private MonoBehaviour openComponent;

        /// <summary>
        /// The text last typed into each text field, by control name. A value field shows it as long as it is not a
        /// valid value yet or still means the current one, so that a half-typed number survives the next frame.
        /// </summary>
        private readonly Dictionary<string, string> typedTexts = new Dictionary<string, string>();

        protected override void Awake()
        {
            base.Awake();
            // Hidden until CheatGuiButton enables it.
            enabled = false;
        }

        private void OnGUI()
        {
            // GUI.skin can only be read inside OnGUI.
            if (labelStyle == null)
                CreateStyles();

            Cursor cursor = new Cursor(indent, indent, Screen.width - 2 * indent);
            if (GUI.Button(cursor.Allocate(buttonHeight), "Close", buttonStyle))
                enabled = false;

            foreach (MonoBehaviour component in FindObjectsOfType<MonoBehaviour>())
            {
                if (!IsLiveService(component))
                    continue;
                Members members = GetMembers(component.GetType());
                if (members.isEmpty)
                    continue;

                // One section is open at a time; clicking its header again closes it.
                bool isOpen = component == openComponent;
                if (GUI.Toggle(cursor.Allocate(buttonHeight), isOpen, component.GetType().Name, toggleStyle) != isOpen)
                {
                    isOpen = !isOpen;
                    openComponent = isOpen ? component : null;
                }
                if (isOpen)
                    cursor = DrawSection(cursor, component, members);
            }
        }

        private static void CreateStyles()
        {
            lineHeight = Mathf.RoundToInt(Screen.height * 0.03f);
            buttonHeight = Mathf.RoundToInt(Screen.height * 0.045f);
            int fontSize = Mathf.RoundToInt(lineHeight * 0.7f);
            labelStyle = new GUIStyle(GUI.skin.label) { fontSize = fontSize };
            buttonStyle = new GUIStyle(GUI.skin.button) { fontSize = fontSize };
            toggleStyle = new GUIStyle(GUI.skin.toggle) { fontSize = fontSize };
            argumentTextInputStyle = new GUIStyle(GUI.skin.textField) { fontSize = fontSize };
        }

        /// <summary>An InitializationBehaviour that has finished its AwakeEx, or a SingletonMonoBehaviour.</summary>
        private static bool IsLiveService(MonoBehaviour component)
        {
            InitializationBehaviour initializationBehaviour = component as InitializationBehaviour;
            if (initializationBehaviour != null)
                return initializationBehaviour.IsInitialized;
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(SingletonMonoBehaviour<>))
                    return true;
            }
            return false;
        }

        /// <summary>The cheat members of the type and its bases, private ones included; found once per type.</summary>
        private static Members GetMembers(Type componentType)
        {
            Members members;
            if (membersByType.TryGetValue(componentType, out members))
                return members;

            members = new Members();
            for (Type type = componentType; type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MemberInfo member in type.GetMembers(memberFlags))
                {
                    if ((member is FieldInfo || member is PropertyInfo) && member.IsDefined(typeof(CheatGuiDisplayableAttribute), false))
                        members.displayables.Add(member);
                    else if (member is MethodInfo && member.IsDefined(typeof(CheatGuiInvokableAttribute), false))
                        members.invokables.Add((MethodInfo)member);
                    else if (member is MethodInfo && member.IsDefined(typeof(CheatGuiCustomContentAttribute), false))
                        members.customContents.Add((MethodInfo)member);
                }
            }
            membersByType.Add(componentType, members);
            return members;
        }

        private Cursor DrawSection(Cursor cursor, MonoBehaviour component, Members members)
        {
            cursor.Indent(indent);
            foreach (MemberInfo member in members.displayables)
                cursor = DrawValue(cursor, component, member);
            foreach (MethodInfo method in members.invokables)
                cursor = DrawInvokable(cursor, component, method);
            foreach (MethodInfo method in members.customContents)
                cursor = DrawCustomContent(cursor, component, method);
            cursor.Indent(-indent);
            return cursor;
        }

        /// <summary>
        /// One row: "name: value", or for an editable member a toggle (bool) or the name and a text field. A property
        /// is editable only with a setter (a private one too).
        /// </summary>
        private Cursor DrawValue(Cursor cursor, MonoBehaviour component, MemberInfo member)
        {
            FieldInfo field = member as FieldInfo;
            PropertyInfo property = member as PropertyInfo;
            Rect row = cursor.Allocate(lineHeight);

            object value = null;
            if (!TryCall(() => value = field != null ? field.GetValue(component) : property.GetValue(component)))
            {
                GUI.Label(row, member.Name + ": (error)", labelStyle);
                return cursor;
            }

            bool isEditable = ((CheatGuiDisplayableAttribute)Attribute.GetCustomAttribute(member, typeof(CheatGuiDisplayableAttribute))).isEditable
                && (field != null ? !field.IsInitOnly : property.SetMethod != null);
            if (!isEditable)
            {
                GUI.Label(row, member.Name + ": " + Format(value), labelStyle);
                return cursor;
            }

            Type type = field != null ? field.FieldType : property.PropertyType;
            object newValue;
            if (type == typeof(bool))
            {
                newValue = GUI.Toggle(row, (bool)value, member.Name, toggleStyle);
                if ((bool)newValue == (bool)value)
                    return cursor;
            }
            else
            {
                Rect half = row;
                half.width /= 2f;
                GUI.Label(half, member.Name, labelStyle);
                half.x += half.width;
                if (!EditValue(half, component.GetType().Name + "." + member.Name, type, value, out newValue))
                    return cursor;
            }
            TryCall(() =>
            {
                if (field != null)
                    field.SetValue(component, newValue);
                else
                    property.SetValue(component, newValue);
                // The service announces the change, as its own methods do, so that what shows the value follows.
                InitializationBehaviour service = component as InitializationBehaviour;
                if (service != null)
                    service.SetChanged();
            });
            return cursor;
        }

        /// <summary>A text field for a value; true with the new value once valid text for another value is typed.</summary>
        private bool EditValue(Rect rect, string controlName, Type type, object value, out object newValue)
        {
            string shown;
            object typedValue;
            if (!typedTexts.TryGetValue(controlName, out shown) || (TryParse(shown, type, out typedValue) && !Equals(typedValue, value)))
                shown = Format(value);

            GUI.SetNextControlName(controlName);
            string typed = GUI.TextField(rect, shown, argumentTextInputStyle);
            newValue = null;
            if (typed == shown)
                return false;
            typedTexts[controlName] = typed;
            return TryParse(typed, type, out newValue) && !Equals(newValue, value);
        }

        /// <summary>One row: a text field for each argument on the left half, and the button that calls the method.</summary>
        private Cursor DrawInvokable(Cursor cursor, MonoBehaviour component, MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            bool areArgumentsValid = true;
            Rect row = cursor.Allocate(buttonHeight);

            if (parameters.Length > 0)
            {
                Rect fieldRect = row;
                fieldRect.width = row.width / 2f / parameters.Length;
                for (int i = 0; i < parameters.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    string controlName = component.GetType().Name + "." + method.Name + "." + parameters[i].Name;
                    string text;
                    if (!typedTexts.TryGetValue(controlName, out text))
                        text = type.IsValueType ? Format(Activator.CreateInstance(type)) : "";
                    GUI.SetNextControlName(controlName);
                    text = GUI.TextField(fieldRect, text, argumentTextInputStyle);
                    typedTexts[controlName] = text;
                    areArgumentsValid &= TryParse(text, type, out arguments[i]);
                    fieldRect.x += fieldRect.width;
                }
                row.xMin += row.width / 2f;
            }

            if (GUI.Button(row, method.Name, buttonStyle))
            {
                if (areArgumentsValid)
                    TryCall(() => method.Invoke(component, arguments));
                else
                    Debug.LogWarning(method.Name + ": the arguments are not valid");
            }
            return cursor;
        }

        /// <summary>
        /// Calls a custom content method. The two-pass form measures first, so that a box can be drawn behind its
        /// rows before they are drawn.
        /// </summary>
        private static Cursor DrawCustomContent(Cursor cursor, MonoBehaviour component, MethodInfo method)
        {
            object result = null;
            if (method.GetParameters().Length == 1)
            {
                TryCall(() => result = method.Invoke(component, new object[] { cursor }));
                return result == null ? cursor : (Cursor)result;
            }

            if (!TryCall(() => result = method.Invoke(component, new object[] { cursor, false })))
                return cursor;
            Cursor boxCursor = cursor;
            GUI.Box(boxCursor.Allocate(((Cursor)result).top - cursor.top), "");
            TryCall(() => result = method.Invoke(component, new object[] { cursor, true }));
            return (Cursor)result;
        }

        /// <summary>Runs a reflected call; an exception inside it is logged and gives false, so that the panel goes on drawing.</summary>
        private static bool TryCall(Action call)
        {
            try
            {
                call();
                return true;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return false;
            }
        }

        private static string Format(object value)
        {
            return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static bool TryParse(string text, Type type, out object value)
        {
            try
            {
                // A time is read as Format shows the services' times: in UTC, whatever the device's time zone.
                if (type == typeof(DateTime))
                    value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                else
                    value = type.IsEnum ? Enum.Parse(type, text, true) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                value = null;
                return false;
            }
        }
    }
}
