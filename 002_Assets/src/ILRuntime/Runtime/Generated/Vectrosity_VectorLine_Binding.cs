/*
 * Registers, with an ILRuntime app domain, handlers for public methods, property accessors and
 * constructors of Vectrosity.VectorLine, so that calls from interpreted script code reach these
 * handlers instead of going through general reflection invocation. The single Register method
 * finds each member by reflection from its name and an array of parameter types. It then passes
 * the resulting MethodBase, together with a handler named after the member plus a running index,
 * to RegisterCLRMethodRedirection. Two locals, args and method, are reused for every member, so
 * each lookup has to be followed directly by its own registration. An array factory for VectorLine
 * is registered as well, so the interpreter can allocate arrays of this type.
 */
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Generated;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class Vectrosity_VectorLine_Binding
    {
        /// <summary>
        /// Takes the app domain whose redirection table receives the entries. Nothing in the body
        /// is conditional, so the same list is registered on each run. If a name or parameter list
        /// stops matching a public member declared on VectorLine, GetMethod returns null for that
        /// entry instead of throwing. The null is then handed to RegisterCLRMethodRedirection as it
        /// stands.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits lookups to members declared on VectorLine itself, so a member it
            // only inherits from a base type is not found. Instance and Static together let one
            // flag match members whether or not they are static. Public leaves out non-public
            // members. The same flag is also reused for the constructor lookups further down.
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            // Holds only the most recent lookup result. It is overwritten by the next GetMethod or
            // GetConstructor call, so its value matters only until the registration that directly
            // follows.
            MethodBase method;
            // Holds the parameter types for the current lookup, in declaration order. An empty
            // array selects the parameterless overload rather than any overload. An array of
            // {Color32, Int32} selects only a two-parameter overload whose parameters are a
            // Color32 and then an int.
            Type[] args;
            // The global:: prefix starts name resolution at the root namespace, so Vectrosity here
            // cannot be confused with a name inside the enclosing ILRuntime.Runtime.Generated
            // namespace. Every lookup in this method runs against this one Type object.
            Type type = typeof(global::Vectrosity.VectorLine);
            // With no parameter types, the lookup below matches only a Version overload that takes
            // no arguments. Passing null as the binder means the default binder chooses between
            // candidates.
            args = new Type[]{};
            method = type.GetMethod("Version", flag, null, args, null);
            // Binds the found MethodBase to its handler. The numeric suffix in handler names
            // counts up through this list, which keeps names distinct when one member name has
            // several overloads, as with SetCanvas_78 to SetCanvas_81 further down.
            app.RegisterCLRMethodRedirection(method, Version_0);

            args = new Type[]{};
            // Properties are reached through the accessor methods C# gives them, get_X and set_X.
            // So lineVertices is looked up as get_lineVertices with no parameters. For
            // lineVertices, lineUVs, lineColors, lineTriangles and rectTransform, only the getter
            // is registered here.
            method = type.GetMethod("get_lineVertices", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineVertices_1);

            args = new Type[]{};
            method = type.GetMethod("get_lineUVs", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineUVs_2);

            args = new Type[]{};
            method = type.GetMethod("get_lineColors", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineColors_3);

            args = new Type[]{};
            method = type.GetMethod("get_lineTriangles", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineTriangles_4);

            args = new Type[]{};
            method = type.GetMethod("get_rectTransform", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_rectTransform_5);

            args = new Type[]{};
            // The color property is registered as a getter and setter pair. A property's accessors
            // are separate methods to reflection, so each needs its own lookup and its own
            // handler.
            method = type.GetMethod("get_color", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_color_6);

            // The setter's single parameter is named as Color32. This must match the declared type
            // exactly in kind: naming UnityEngine.Color instead would look for a different
            // signature. The SetLine and SetRay overloads below do take Color rather than Color32.
            args = new Type[]{typeof(UnityEngine.Color32)};
            method = type.GetMethod("set_color", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_color_7);

            args = new Type[]{};
            // is2D has only its getter registered in this list.
            method = type.GetMethod("get_is2D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_is2D_8);

            args = new Type[]{};
            // points2 is read through its getter. The matching setter below takes the whole list,
            // so assigning points2 replaces the list reference instead of going through an
            // element-by-element path.
            method = type.GetMethod("get_points2", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_points2_9);

            // A closed generic type is named in full. List<Vector2> and List<Vector3> are distinct
            // types to reflection, which is why points2 and points3 need different args arrays
            // even though their accessors have the same shape.
            args = new Type[]{typeof(System.Collections.Generic.List<UnityEngine.Vector2>)};
            method = type.GetMethod("set_points2", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_points2_10);

            args = new Type[]{};
            method = type.GetMethod("get_points3", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_points3_11);

            args = new Type[]{typeof(System.Collections.Generic.List<UnityEngine.Vector3>)};
            method = type.GetMethod("set_points3", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_points3_12);

            args = new Type[]{};
            method = type.GetMethod("get_lineWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineWidth_13);

            // System.Single is the CLR name for float. The setters for lineWidth, maxWeldDistance,
            // capLength, textureScale and textureOffset all use it as their one parameter.
            args = new Type[]{typeof(System.Single)};
            method = type.GetMethod("set_lineWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_lineWidth_14);

            args = new Type[]{};
            method = type.GetMethod("get_maxWeldDistance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_maxWeldDistance_15);

            args = new Type[]{typeof(System.Single)};
            method = type.GetMethod("set_maxWeldDistance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_maxWeldDistance_16);

            args = new Type[]{};
            method = type.GetMethod("get_name", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_name_17);

            // The name setter takes a System.String. A getter has no parameters, so its args array
            // stays empty; a setter has exactly one parameter of the property's type.
            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("set_name", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_name_18);

            args = new Type[]{};
            method = type.GetMethod("get_material", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_material_19);

            // The material and texture setters take UnityEngine.Material and UnityEngine.Texture
            // respectively. Reference-typed parameters are matched by their declared type like any
            // other.
            args = new Type[]{typeof(UnityEngine.Material)};
            method = type.GetMethod("set_material", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_material_20);

            args = new Type[]{};
            method = type.GetMethod("get_texture", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_texture_21);

            args = new Type[]{typeof(UnityEngine.Texture)};
            method = type.GetMethod("set_texture", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_texture_22);

            args = new Type[]{};
            method = type.GetMethod("get_layer", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_layer_23);

            // layer is an Int32 property, and drawStart, drawEnd, endPointsUpdate and drawDepth
            // below follow the same one-Int32 setter shape.
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_layer", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_layer_24);

            args = new Type[]{};
            method = type.GetMethod("get_active", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_active_25);

            // System.Boolean is the CLR name for bool. The active, smoothWidth, smoothColor,
            // continuousTexture, useViewportCoords, collider, trigger and alignOddWidthToPixels
            // setters all take it.
            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_active", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_active_26);

            args = new Type[] {};
            method = type.GetMethod("get_lineType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineType_27);

            // The setter's parameter is the enum type Vectrosity.LineType itself, not the enum's
            // underlying integer type. The args array has to name the enum, or the lookup finds
            // nothing.
            args = new Type[] {typeof(Vectrosity.LineType)};
            method = type.GetMethod("set_lineType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_lineType_28);

            args = new Type[] {};
            method = type.GetMethod("get_capLength", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_capLength_29);

            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("set_capLength", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_capLength_30);

            args = new Type[] {};
            method = type.GetMethod("get_smoothWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_smoothWidth_31);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_smoothWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_smoothWidth_32);

            args = new Type[] {};
            method = type.GetMethod("get_smoothColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_smoothColor_33);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_smoothColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_smoothColor_34);

            args = new Type[] {};
            method = type.GetMethod("get_joins", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_joins_35);

            // Joins is another enum parameter and is matched the same way as LineType above.
            args = new Type[] {typeof(Vectrosity.Joins)};
            method = type.GetMethod("set_joins", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_joins_36);

            args = new Type[] {};
            // isAutoDrawing is registered with a getter only.
            method = type.GetMethod("get_isAutoDrawing", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_isAutoDrawing_37);

            args = new Type[] {};
            method = type.GetMethod("get_drawStart", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_drawStart_38);

            args = new Type[] {typeof(System.Int32)};
            method = type.GetMethod("set_drawStart", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_drawStart_39);

            args = new Type[] {};
            method = type.GetMethod("get_drawEnd", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_drawEnd_40);

            args = new Type[] {typeof(System.Int32)};
            method = type.GetMethod("set_drawEnd", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_drawEnd_41);

            args = new Type[] {};
            method = type.GetMethod("get_endPointsUpdate", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_endPointsUpdate_42);

            args = new Type[] {typeof(System.Int32)};
            method = type.GetMethod("set_endPointsUpdate", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_endPointsUpdate_43);

            args = new Type[] {};
            method = type.GetMethod("get_endCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_endCap_44);

            // endCap is a string-typed property here. The SetEndCap overloads further down take a
            // string as their first parameter as well.
            args = new Type[] {typeof(System.String)};
            method = type.GetMethod("set_endCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_endCap_45);

            args = new Type[] {};
            method = type.GetMethod("get_continuousTexture", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_continuousTexture_46);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_continuousTexture", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_continuousTexture_47);

            args = new Type[] {};
            method = type.GetMethod("get_drawTransform", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_drawTransform_48);

            args = new Type[] {typeof(UnityEngine.Transform)};
            // drawTransform's setter takes a UnityEngine.Transform reference.
            method = type.GetMethod("set_drawTransform", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_drawTransform_49);

            args = new Type[] {};
            method = type.GetMethod("get_useViewportCoords", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_useViewportCoords_50);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_useViewportCoords", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_useViewportCoords_51);

            args = new Type[] {};
            method = type.GetMethod("get_textureScale", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_textureScale_52);

            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("set_textureScale", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_textureScale_53);

            args = new Type[] {};
            method = type.GetMethod("get_textureOffset", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_textureOffset_54);

            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("set_textureOffset", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_textureOffset_55);

            args = new Type[] {};
            method = type.GetMethod("get_matrix", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_matrix_56);

            // Matrix4x4 is a value type. Reflection names the parameter by the type itself, the
            // same way as for reference types.
            args = new Type[] {typeof(UnityEngine.Matrix4x4)};
            method = type.GetMethod("set_matrix", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_matrix_57);

            args = new Type[] {};
            method = type.GetMethod("get_drawDepth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_drawDepth_58);

            args = new Type[] {typeof(System.Int32)};
            method = type.GetMethod("set_drawDepth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_drawDepth_59);

            args = new Type[] {};
            method = type.GetMethod("get_collider", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_collider_60);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_collider", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_collider_61);

            args = new Type[] {};
            method = type.GetMethod("get_trigger", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_trigger_62);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_trigger", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_trigger_63);

            args = new Type[] {};
            method = type.GetMethod("get_physicsMaterial", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_physicsMaterial_64);

            // physicsMaterial's setter takes UnityEngine.PhysicsMaterial2D, so this lookup relies
            // on that type being available from the Unity assemblies this code references.
            args = new Type[] {typeof(UnityEngine.PhysicsMaterial2D)};
            method = type.GetMethod("set_physicsMaterial", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_physicsMaterial_65);

            args = new Type[] {};
            method = type.GetMethod("get_alignOddWidthToPixels", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_alignOddWidthToPixels_66);

            args = new Type[] {typeof(System.Boolean)};
            method = type.GetMethod("set_alignOddWidthToPixels", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_alignOddWidthToPixels_67);

            args = new Type[] {};
            // canvas, camTransformPosition, camTransformExists and lineManager are registered with
            // getters only, each with an empty args array.
            method = type.GetMethod("get_canvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_canvas_68);

            args = new Type[] {};
            method = type.GetMethod("get_camTransformPosition", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_camTransformPosition_69);

            args = new Type[] {};
            method = type.GetMethod("get_camTransformExists", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_camTransformExists_70);

            args = new Type[] {};
            method = type.GetMethod("get_lineManager", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_lineManager_71);

            args = new Type[] {typeof(System.Int32)};
            // Resize is matched by its single Int32 parameter.
            method = type.GetMethod("Resize", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Resize_72);

            args = new Type[] {};
            // AddNormals and AddTangents are parameterless and are looked up with empty args
            // arrays.
            method = type.GetMethod("AddNormals", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, AddNormals_73);

            args = new Type[] {};
            method = type.GetMethod("AddTangents", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, AddTangents_74);

            // Vector3[] is an array type, distinct to reflection from List<Vector3>. A method
            // taking one cannot be found by naming the other.
            args = new Type[] {typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("CalculateTangents", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CalculateTangents_75);

            args = new Type[] {};
            // SetupVectorCanvas is matched as a parameterless method.
            method = type.GetMethod("SetupVectorCanvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetupVectorCanvas_76);

            args = new Type[] {typeof(UnityEngine.Camera)};
            // SetCanvasCamera takes a single UnityEngine.Camera.
            method = type.GetMethod("SetCanvasCamera", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCanvasCamera_77);

            // SetCanvas has overloads that take either a GameObject or a Canvas, each with or
            // without a trailing bool. Only the args array tells them apart. For example, {Canvas,
            // Boolean} binds to SetCanvas_81 and not SetCanvas_79, because the first parameter
            // type differs.
            args = new Type[] {typeof(UnityEngine.GameObject)};
            method = type.GetMethod("SetCanvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCanvas_78);
            args = new Type[] {typeof(UnityEngine.GameObject), typeof(System.Boolean)};
            method = type.GetMethod("SetCanvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCanvas_79);
            args = new Type[] {typeof(UnityEngine.Canvas)};
            method = type.GetMethod("SetCanvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCanvas_80);
            args = new Type[] {typeof(UnityEngine.Canvas), typeof(System.Boolean)};
            method = type.GetMethod("SetCanvas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCanvas_81);

            // SetMask mirrors SetCanvas, with UnityEngine.UI.Mask in place of Canvas. The Mask
            // overloads therefore need the UnityEngine.UI types to be referenced for typeof to
            // compile.
            args = new Type[] {typeof(UnityEngine.GameObject)};
            method = type.GetMethod("SetMask", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetMask_82);
            args = new Type[] {typeof(UnityEngine.GameObject), typeof(System.Boolean)};
            method = type.GetMethod("SetMask", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetMask_83);
            args = new Type[] {typeof(UnityEngine.UI.Mask)};
            method = type.GetMethod("SetMask", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetMask_84);
            args = new Type[] {typeof(UnityEngine.UI.Mask), typeof(System.Boolean)};
            method = type.GetMethod("SetMask", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetMask_85);

            // SetCamera3D is registered three times: with no parameters, with a GameObject, and
            // with a Camera. The empty args array matches only the no-parameter overload.
            args = new Type[] {};
            method = type.GetMethod("SetCamera3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCamera3D_86);
            args = new Type[] {typeof(UnityEngine.GameObject)};
            method = type.GetMethod("SetCamera3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCamera3D_87);
            args = new Type[] {typeof(UnityEngine.Camera)};
            method = type.GetMethod("SetCamera3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetCamera3D_88);

            args = new Type[] {};
            // CameraHasMoved, UpdateCameraInfo and GetSegmentNumber are each looked up as
            // parameterless methods.
            method = type.GetMethod("CameraHasMoved", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CameraHasMoved_89);

            args = new Type[] {};
            method = type.GetMethod("UpdateCameraInfo", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, UpdateCameraInfo_90);

            args = new Type[] {};
            method = type.GetMethod("GetSegmentNumber", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetSegmentNumber_91);

            // SetEndCapColor takes one Color32 or two. The parameter count alone separates
            // SetEndCapColor_92 from SetEndCapColor_93.
            args = new Type[] {typeof(UnityEngine.Color32)};
            method = type.GetMethod("SetEndCapColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCapColor_92);
            args = new Type[] {typeof(UnityEngine.Color32), typeof(UnityEngine.Color32)};
            method = type.GetMethod("SetEndCapColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCapColor_93);

            // SetEndCapIndex takes the EndCap enum first and an Int32 second. Reversing the order
            // in args would match nothing.
            args = new Type[] {typeof(Vectrosity.EndCap), typeof(System.Int32)};
            method = type.GetMethod("SetEndCapIndex", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCapIndex_94);

            // The SetColor overloads grow from one Color32 to a Color32 plus one or two Int32
            // values. For example, {Color32, Int32, Int32} selects only the three-parameter form,
            // so it binds to SetColor_97.
            args = new Type[] {typeof(UnityEngine.Color32)};
            method = type.GetMethod("SetColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetColor_95);
            args = new Type[] {typeof(UnityEngine.Color32), typeof(System.Int32)};
            method = type.GetMethod("SetColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetColor_96);
            args = new Type[] {typeof(UnityEngine.Color32), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("SetColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetColor_97);
            // SetColors is a separate name from SetColor, so its List<Color32> overload is looked
            // up independently of the three SetColor overloads above.
            args = new Type[] {typeof(System.Collections.Generic.List<UnityEngine.Color32>)};
            method = type.GetMethod("SetColors", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetColors_98);

            args = new Type[] {typeof(System.Int32)};
            // GetColor takes a single Int32.
            method = type.GetMethod("GetColor", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetColor_99);

            // SetWidth mirrors SetColor, with Single in place of Color32. The Single may be
            // followed by one or two Int32 values.
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("SetWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetWidth_100);
            args = new Type[] {typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("SetWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetWidth_101);
            args = new Type[] {typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("SetWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetWidth_102);
            // The two SetWidths overloads differ only in the list's type argument, List<float>
            // versus List<int>. The closed generic type in args is what keeps them apart.
            args = new Type[] {typeof(System.Collections.Generic.List<System.Single>)};
            method = type.GetMethod("SetWidths", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetWidths_103);
            args = new Type[] {typeof(System.Collections.Generic.List<System.Int32>)};
            method = type.GetMethod("SetWidths", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetWidths_104);

            args = new Type[] {typeof(System.Int32)};
            // GetWidth takes a single Int32.
            method = type.GetMethod("GetWidth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetWidth_105);

            // The SetLine overloads take a Color, an optional Single, and then a Vector2[] or a
            // Vector3[]. The element type of the array decides which handler applies, so {Color,
            // Vector2[]} binds to SetLine_106 and {Color, Vector3[]} to SetLine_108.
            args = new Type[] {typeof(UnityEngine.Color), typeof(UnityEngine.Vector2[])};
            method = type.GetMethod("SetLine", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine_106);
            args = new Type[] {typeof(UnityEngine.Color), typeof(System.Single), typeof(UnityEngine.Vector2[])};
            method = type.GetMethod("SetLine", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine_107);
            args = new Type[] {typeof(UnityEngine.Color), typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("SetLine", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine_108);
            args = new Type[] {typeof(UnityEngine.Color), typeof(System.Single), typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("SetLine", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine_109);

            // SetLine3D uses the same parameter shapes as the Vector3[] forms of SetLine.
            // Identical args arrays under a different name do not conflict, because the lookup
            // uses the name as well as the parameter list.
            args = new Type[] {typeof(UnityEngine.Color), typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("SetLine3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine3D_110);
            args = new Type[] {typeof(UnityEngine.Color), typeof(System.Single), typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("SetLine3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetLine3D_111);

            // SetRay takes a Color, an optional Single, and two Vector3 values. The Single-less
            // form has three parameters, so it cannot be confused with the four-parameter form.
            args = new Type[] {typeof(UnityEngine.Color), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("SetRay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetRay_112);
            args = new Type[] {typeof(UnityEngine.Color), typeof(System.Single), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("SetRay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetRay_113);

            // SetRay3D repeats SetRay's parameter shapes under its own name.
            args = new Type[] {typeof(UnityEngine.Color), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("SetRay3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetRay3D_114);
            args = new Type[] {typeof(UnityEngine.Color), typeof(System.Single), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("SetRay3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetRay3D_115);

            args = new Type[] {};
            // Draw and Draw3D are looked up as parameterless methods.
            method = type.GetMethod("Draw", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Draw_116);

            args = new Type[] {};
            method = type.GetMethod("Draw3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Draw3D_117);

            args = new Type[] {};
            // LineManagerCheckDistance, LineManagerDisable and LineManagerEnable are each matched
            // with an empty args array.
            method = type.GetMethod("LineManagerCheckDistance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LineManagerCheckDistance_118);

            args = new Type[] {};
            method = type.GetMethod("LineManagerDisable", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LineManagerDisable_119);

            args = new Type[] {};
            method = type.GetMethod("LineManagerEnable", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LineManagerEnable_120);

            args = new Type[] {};
            // Draw3DAuto is registered with no parameters and with one Single parameter, which
            // gives Draw3DAuto_121 and Draw3DAuto_122.
            method = type.GetMethod("Draw3DAuto", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Draw3DAuto_121);
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("Draw3DAuto", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Draw3DAuto_122);

            args = new Type[] {};
            // StopDrawing3DAuto is parameterless.
            method = type.GetMethod("StopDrawing3DAuto", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, StopDrawing3DAuto_123);

            // BytesToVector3List and BytesToVector2List take the same byte[] parameter. Only their
            // names separate the two lookups.
            args = new Type[] {typeof(System.Byte[])};
            method = type.GetMethod("BytesToVector3List", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, BytesToVector3List_124);
            args = new Type[] {typeof(System.Byte[])};
            method = type.GetMethod("BytesToVector2List", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, BytesToVector2List_125);

            // MakeByRefType turns VectorLine into VectorLine&, the type reflection reports for a
            // ref or out parameter. Plain typeof(VectorLine) would not match this overload.
            // Reflection uses the same by-reference type for ref and out, so this lookup does not
            // tell those two apart.
            args = new Type[] {typeof(Vectrosity.VectorLine).MakeByRefType()};
            method = type.GetMethod("Destroy", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Destroy_126);
            // The array and List<VectorLine> overloads of Destroy take their collections by value.
            // Only the single-line overloads use the by-reference type.
            args = new Type[] {typeof(Vectrosity.VectorLine[])};
            method = type.GetMethod("Destroy", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Destroy_127);
            args = new Type[] {typeof(System.Collections.Generic.List<Vectrosity.VectorLine>)};
            method = type.GetMethod("Destroy", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Destroy_128);
            // This overload pairs a by-reference VectorLine with a GameObject. The by-reference
            // marker applies to the first parameter only.
            args = new Type[] {typeof(Vectrosity.VectorLine).MakeByRefType(), typeof(UnityEngine.GameObject)};
            method = type.GetMethod("Destroy", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Destroy_129);

            args = new Type[] {};
            // SetDistances and GetLength are parameterless.
            method = type.GetMethod("SetDistances", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetDistances_130);

            args = new Type[] {};
            method = type.GetMethod("GetLength", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetLength_131);

            // GetPoint01 comes as a float-only overload and as a float followed by a by-reference
            // Int32. GetPoint, GetPoint3D01 and GetPoint3D below follow the same pair pattern.
            // Each by-reference form needs MakeByRefType on Int32 to match.
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("GetPoint01", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint01_132);
            args = new Type[] {typeof(System.Single), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("GetPoint01", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint01_133);
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("GetPoint", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint_134);
            args = new Type[] {typeof(System.Single), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("GetPoint", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint_135);

            // The 3D point lookups reuse the shapes from just above under different names, which
            // gives GetPoint3D01_136 to GetPoint3D_139.
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("GetPoint3D01", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint3D01_136);
            args = new Type[] {typeof(System.Single), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("GetPoint3D01", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint3D01_137);
            args = new Type[] {typeof(System.Single)};
            method = type.GetMethod("GetPoint3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint3D_138);
            args = new Type[] {typeof(System.Single), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("GetPoint3D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetPoint3D_139);

            // The SetEndCap overloads start with a string and an EndCap. They then add zero, one,
            // two or four Single values before a Texture2D[]. A params modifier on that last
            // parameter would not change the array type reflection reports, so it is named as a
            // plain array.
            args = new Type[] {typeof(System.String), typeof(Vectrosity.EndCap)};
            method = type.GetMethod("SetEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCap_140);
            args = new Type[] {typeof(System.String), typeof(Vectrosity.EndCap), typeof(UnityEngine.Texture2D[])};
            method = type.GetMethod("SetEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCap_141);
            args = new Type[] {typeof(System.String), typeof(Vectrosity.EndCap), typeof(System.Single), typeof(UnityEngine.Texture2D[])};
            method = type.GetMethod("SetEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCap_142);
            args = new Type[] {typeof(System.String), typeof(Vectrosity.EndCap), typeof(System.Single), typeof(System.Single), typeof(UnityEngine.Texture2D[])};
            method = type.GetMethod("SetEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCap_143);
            args = new Type[] {typeof(System.String), typeof(Vectrosity.EndCap), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(UnityEngine.Texture2D[])};
            method = type.GetMethod("SetEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetEndCap_144);
            // RemoveEndCap takes only a string.
            args = new Type[] {typeof(System.String)};
            method = type.GetMethod("RemoveEndCap", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, RemoveEndCap_145);

            // Selected starts with a Vector2. Zero, one or two Int32 values may follow before a
            // by-reference Int32, and the Camera-taking forms append a Camera at the end. For
            // example, {Vector2, Int32, Int32, Int32&, Camera} binds only Selected_153.
            args = new Type[] {typeof(UnityEngine.Vector2)};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_146);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_147);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_148);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32).MakeByRefType()};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_149);
            // The Camera overloads mirror the ones above with a trailing Camera parameter. Both
            // the camera position and the by-reference position must match for a lookup to
            // succeed.
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(UnityEngine.Camera)};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_150);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32).MakeByRefType(), typeof(UnityEngine.Camera)};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_151);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32), typeof(System.Int32).MakeByRefType(), typeof(UnityEngine.Camera)};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_152);
            args = new Type[] {typeof(UnityEngine.Vector2), typeof(System.Int32), typeof(System.Int32), typeof(System.Int32).MakeByRefType(), typeof(UnityEngine.Camera)};
            method = type.GetMethod("Selected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Selected_153);

            // MakeRect takes either a Rect or two Vector3 values, each with an optional trailing
            // Int32. That makes four distinct parameter lists.
            args = new Type[] {typeof(UnityEngine.Rect)};
            method = type.GetMethod("MakeRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRect_154);
            args = new Type[] {typeof(UnityEngine.Rect), typeof(System.Int32)};
            method = type.GetMethod("MakeRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRect_155);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("MakeRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRect_156);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Int32)};
            method = type.GetMethod("MakeRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRect_157);

            // MakeRoundedRect adds a Single and an Int32 to the MakeRect shapes, with an optional
            // second Int32.
            args = new Type[] {typeof(UnityEngine.Rect), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeRoundedRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRoundedRect_158);
            args = new Type[] {typeof(UnityEngine.Rect), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeRoundedRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRoundedRect_159);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeRoundedRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRoundedRect_160);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeRoundedRect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeRoundedRect_161);

            // The MakeCircle overloads differ in small ways. The forms at 624 and 627 both have
            // four parameters and differ only in whether the fourth is Single or Int32. Swapping
            // those entries in args would bind each handler to the other overload.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_162);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_163);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Single)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_164);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_165);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_166);
            // These MakeCircle forms insert a second Vector3 after the first. They then repeat the
            // optional Single and Int32 tails of the single-Vector3 forms.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_167);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_168);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Single)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_169);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_170);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Int32), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeCircle", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCircle_171);

            // MakeEllipse follows MakeCircle's pattern with two Single radii. The forms at 655 and
            // 658 again differ only in whether the last parameter is Int32 or Single.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_172);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_173);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_174);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Single)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_175);
            // This group of MakeEllipse overloads starts with two Vector3 values before the two
            // radii. It carries the same optional tails as the group above.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_176);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_177);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_178);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Single)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_179);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeEllipse", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeEllipse_180);

            // MakeArc takes four Single values after the Vector3, with optional trailing Int32
            // values. The two-Vector3 forms starting at 686 have six parameters at their shortest.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_181);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_182);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_183);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_184);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_185);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeArc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeArc_186);

            // MakeCurve comes in array forms for Vector2[] and Vector3[], each with zero, one or
            // two trailing Int32 values. The array element type separates the two families.
            args = new Type[] {typeof(UnityEngine.Vector2[])};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_187);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_188);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_189);
            args = new Type[] {typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_190);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_191);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_192);

            // These MakeCurve forms take four separate Vector3 values instead of an array. Four
            // Vector3 parameters cannot match the array-based forms above.
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_193);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_194);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(UnityEngine.Vector3), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeCurve", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCurve_195);

            // In MakeSpline, the forms at 728 and 731 both take a Vector2[] plus one more
            // parameter. They differ only in whether it is Boolean or Int32, so the type in args
            // decides between MakeSpline_197 and MakeSpline_198.
            args = new Type[] {typeof(UnityEngine.Vector2[])};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_196);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_197);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_198);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_199);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_200);
            args = new Type[] {typeof(UnityEngine.Vector2[]), typeof(System.Int32), typeof(System.Int32), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_201);
            // The Vector3[] MakeSpline forms repeat the Vector2[] shapes with the array element
            // type changed.
            args = new Type[] {typeof(UnityEngine.Vector3[])};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_202);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_203);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_204);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_205);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_206);
            args = new Type[] {typeof(UnityEngine.Vector3[]), typeof(System.Int32), typeof(System.Int32), typeof(System.Boolean)};
            method = type.GetMethod("MakeSpline", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeSpline_207);

            // MakeText takes a string, a Vector3 and one or three Single values, with an optional
            // trailing Boolean.
            args = new Type[] {typeof(System.String), typeof(UnityEngine.Vector3), typeof(System.Single)};
            method = type.GetMethod("MakeText", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeText_208);
            args = new Type[] {typeof(System.String), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Boolean)};
            method = type.GetMethod("MakeText", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeText_209);
            args = new Type[] {typeof(System.String), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single)};
            method = type.GetMethod("MakeText", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeText_210);
            args = new Type[] {typeof(System.String), typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Boolean)};
            method = type.GetMethod("MakeText", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeText_211);

            args = new Type[] {typeof(UnityEngine.Mesh)};
            // MakeWireframe is matched by its single UnityEngine.Mesh parameter.
            method = type.GetMethod("MakeWireframe", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeWireframe_212);

            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single)};
            // MakeCube takes a Vector3 and three Single values, with an optional Int32.
            method = type.GetMethod("MakeCube", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCube_213);
            args = new Type[] {typeof(UnityEngine.Vector3), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Int32)};
            method = type.GetMethod("MakeCube", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, MakeCube_214);

            // Registers a factory the interpreter can use to allocate VectorLine arrays, where s
            // is the requested length. For s = 3 the lambda returns an array of three elements,
            // all null, because VectorLine is a reference type.
            app.RegisterCLRCreateArrayInstance(type, s => new Vectrosity.VectorLine[s]);

            // Constructors are looked up with GetConstructor using the same flag and no name.
            // Their handlers are numbered from Ctor_0 in a sequence separate from the method
            // handlers. This first form takes a string, a List<Vector3> and a Single.
            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(System.Single)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);

            // Each constructor variant inserts optional parameters at fixed places: a Texture
            // after the list, and a LineType and then a Joins after the Single. For example,
            // Ctor_5 takes string, List<Vector3>, Texture, Single, LineType and Joins.
            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(UnityEngine.Texture), typeof(System.Single)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_1);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(System.Single), typeof(Vectrosity.LineType)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_2);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(UnityEngine.Texture), typeof(System.Single), typeof(Vectrosity.LineType)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_3);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(System.Single), typeof(Vectrosity.LineType), typeof(Vectrosity.Joins)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_4);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector3>), typeof(UnityEngine.Texture), typeof(System.Single), typeof(Vectrosity.LineType), typeof(Vectrosity.Joins)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_5);

            // From here the constructors repeat the same shapes with List<Vector2> in place of
            // List<Vector3>. The list's type argument alone separates, for example, Ctor_0 from
            // Ctor_6.
            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(System.Single)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_6);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(UnityEngine.Texture), typeof(System.Single)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_7);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(System.Single), typeof(Vectrosity.LineType)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_8);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(UnityEngine.Texture), typeof(System.Single), typeof(Vectrosity.LineType)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_9);

            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(System.Single), typeof(Vectrosity.LineType), typeof(Vectrosity.Joins)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_10);

            // This is the longest Vector2 form: string, List<Vector2>, Texture, Single, LineType
            // and Joins. It mirrors Ctor_5 and binds to Ctor_11.
            args = new Type[]{typeof(System.String), typeof(System.Collections.Generic.List<UnityEngine.Vector2>), typeof(UnityEngine.Texture), typeof(System.Single), typeof(Vectrosity.LineType), typeof(Vectrosity.Joins)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_11);


        }
    }
}
