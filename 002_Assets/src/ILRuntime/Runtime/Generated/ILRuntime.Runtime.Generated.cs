/*
 * Lets interpreted ILRuntime script code call three compiled types directly: the DragonBones Unity
 * factory, its slot type, and the MiniJSON helper. Each binding class has a Register method that
 * finds members by reflection, using exact parameter-type arrays, and hands the AppDomain a static
 * stub for each one, along with field accessors and array or default-instance creators. At run
 * time the interpreter passes a stub a pointer just past its argument slots. The stub reads the
 * arguments from the last parameter back to the instance, frees each slot, calls the real member
 * and writes any result into the lowest slot it consumed. These redirections apply only after
 * Register has run on the AppDomain.
 */
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;

namespace ILRuntime.Runtime.Generated
{
    partial class DragonBones_UnityFactory_Binding
    {
        /// <summary>
        /// Static slots typed with ILRuntime's redirection, field getter and setter, and
        /// array-creation delegate types, one per bound member.
        /// </summary>
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate removeDragonBonesDataRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate removeTextureAtlasDataRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate clearRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate buildArmatureComponentRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate getTextureDisplayRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate getSoundEventManagerRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadDragonBonesDataRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadTextAssetRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadTexture2DRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadDragonBonesDataFromAssetRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadTextureAtlasDataRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate loadTextureAtlasDataFromAssetRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate refreshAllTextureAtlasRedirect;
        static ILRuntime.Runtime.Enviorment.CLRFieldGetterDelegate factoryGetter;
        static ILRuntime.Runtime.Enviorment.CLRFieldGetterDelegate defaultShaderNameGetter;
        static ILRuntime.Runtime.Enviorment.CLRFieldSetterDelegate defaultShaderNameSetter;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate ctorRedirect;
        static ILRuntime.Runtime.Enviorment.CLRCreateArrayInstanceDelegate arrayInstanceCreator;
        public DragonBones_UnityFactory_Binding()
        {
        }
        
        /// <summary>
        /// Registers the factory's method, property, field, array and constructor bindings on the
        /// given AppDomain, so that script calls to those members run the matching static stub.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits each lookup to members declared on UnityFactory itself, so an
            // inherited member would not be found. Instance and Static together let one set of
            // flags find both the static factory field and the instance members.
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Reflection.FieldInfo field;
            System.Type[] args;
            System.Type type = typeof(DragonBones.UnityFactory);
            // Each args array gives the exact parameter list of one overload, so GetMethod selects
            // a single overload. For example, LoadDragonBonesData is registered twice: once for
            // (string, string, float) and once for (TextAsset, string, float).
            args = new System.Type[]{typeof(System.String), typeof(System.Boolean)};
            method = type.GetMethod("RemoveDragonBonesData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, RemoveDragonBonesData_0);
            args = new System.Type[]{typeof(System.String), typeof(System.Boolean)};
            method = type.GetMethod("RemoveTextureAtlasData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, RemoveTextureAtlasData_1);
            args = new System.Type[]{typeof(System.Boolean)};
            method = type.GetMethod("Clear", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Clear_2);
            args = new System.Type[]{typeof(System.String), typeof(System.String), typeof(System.String), typeof(System.String), typeof(UnityEngine.GameObject), typeof(System.String)};
            method = type.GetMethod("BuildArmatureComponent", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, BuildArmatureComponent_3);
            args = new System.Type[]{typeof(System.String), typeof(System.String)};
            method = type.GetMethod("GetTextureDisplay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTextureDisplay_4);
            args = new System.Type[]{};
            // A property getter is looked up by its compiled accessor name with an empty parameter
            // list, so reading soundEventManager from script goes through a method stub.
            method = type.GetMethod("get_soundEventManager", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_soundEventManager_5);
            args = new System.Type[]{typeof(System.String), typeof(System.String), typeof(System.Single)};
            method = type.GetMethod("LoadDragonBonesData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadDragonBonesData_6);
            args = new System.Type[]{typeof(System.String)};
            method = type.GetMethod("LoadTextAsset", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadTextAsset_7);
            args = new System.Type[]{typeof(System.String)};
            method = type.GetMethod("LoadTexture2D", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadTexture2D_8);
            args = new System.Type[]{typeof(UnityEngine.TextAsset), typeof(System.String), typeof(System.Single)};
            method = type.GetMethod("LoadDragonBonesData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadDragonBonesData_9);
            args = new System.Type[]{typeof(System.String), typeof(System.String), typeof(System.Single)};
            method = type.GetMethod("LoadTextureAtlasData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadTextureAtlasData_10);
            args = new System.Type[]{typeof(UnityEngine.TextAsset), typeof(System.String), typeof(System.Single)};
            method = type.GetMethod("LoadTextureAtlasData", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadTextureAtlasData_11);
            args = new System.Type[]{};
            method = type.GetMethod("RefreshAllTextureAtlas", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, RefreshAllTextureAtlas_12);
            // factory is reached with the same flags; the Static flag is what lets this lookup
            // find it.
            field = type.GetField("factory", flag);
            app.RegisterCLRFieldGetter(field, get_factory_0);
            // One FieldInfo serves both the getter and the setter registered just below.
            field = type.GetField("defaultShaderName", flag);
            app.RegisterCLRFieldGetter(field, get_defaultShaderName_1);
            app.RegisterCLRFieldSetter(field, set_defaultShaderName_1);
            // Lets the interpreter allocate UnityFactory arrays natively; s is the requested
            // length, so new UnityFactory[3] in script yields a three-element native array of
            // nulls.
            app.RegisterCLRCreateArrayInstance(type, s => new DragonBones.UnityFactory[s]);
            args = new System.Type[]{typeof(DragonBones.DataParser)};
            // The constructor taking a single DataParser is redirected like a method, so
            // script-side new UnityFactory(parser) runs Ctor_0.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }

        /// <summary>
        /// Uses seven slots: the instance at __esp - 7, followed by the six arguments in
        /// declaration order. So __esp - 1 holds the last parameter, armatureName, and __esp - 6
        /// holds the first, dragonBonesAssetName.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* BuildArmatureComponent_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // __ret is the instance's slot. The result overwrites it, so the call consumes seven
            // slots and leaves one.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 7);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // CheckCLRTypes coerces the raw stack object to the parameter's CLR type before the
            // cast. Free then releases the slot once its value has been read, and the same pattern
            // repeats for every argument.
            System.String @armatureName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            UnityEngine.GameObject @armatureDisplayContainer = (UnityEngine.GameObject)typeof(UnityEngine.GameObject).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            System.String @shaderName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 4);
            System.String @skinName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 5);
            System.String @dragonBonesName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 6);
            System.String @dragonBonesAssetName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 7);
            // The instance is read last because it sits below all the arguments.
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Arguments are passed in declaration order, which is the reverse of the order they
            // were read off the stack.
            var result_of_this_method = instance_of_this_method.BuildArmatureComponent(dragonBonesAssetName, dragonBonesName, skinName, shaderName, armatureDisplayContainer, armatureName);
            object obj_result_of_this_method = result_of_this_method;
            // If the result is an adaptor wrapping a script-defined object, the wrapped ILInstance
            // is pushed instead, so script code gets back its own object rather than the adaptor.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Uses three slots: the instance at __esp - 3, dragonBonesName at __esp - 2 and fullName
        /// at __esp - 1. The two names are passed to the native call in that slot order.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* GetTextureDisplay_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @fullName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.String @dragonBonesName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetTextureDisplay(dragonBonesName, fullName);

            // The result is pushed as returned, with no adaptor unwrapping.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Stub for the soundEventManager property getter. The only slot is the instance, and the
        /// returned manager replaces it.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* get_soundEventManager_5(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // With no arguments, __ret and the instance pointer are the same slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.soundEventManager;
            object obj_result_of_this_method = result_of_this_method;
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Uses two slots: the instance at __esp - 2 and path at __esp - 1. The loaded asset
        /// replaces the instance slot, with adaptor unwrapping as in the other stubs.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* LoadTextAsset_7(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @path = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.LoadTextAsset(path);
            object obj_result_of_this_method = result_of_this_method;
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Same two-slot layout as LoadTextAsset. The texture is pushed directly, without the
        /// adaptor check.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* LoadTexture2D_8(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @path = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.LoadTexture2D(path);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// The redirected method returns nothing, so nothing is pushed. Returning __ret, the
        /// instance's slot, simply drops that slot from the stack.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* RefreshAllTextureAtlas_12(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            DragonBones.UnityFactory instance_of_this_method = (DragonBones.UnityFactory)typeof(DragonBones.UnityFactory).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.RefreshAllTextureAtlas();

            return __ret;
        }



        /// <summary>
        /// factory is static, so the object reference o is ignored and the class-level value is
        /// returned.
        /// </summary>
        static object get_factory_0(ref object o)
        {
            return DragonBones.UnityFactory.factory;
        }
        /// <summary>
        /// o is the boxed UnityFactory instance that script code is reading from. It is cast back
        /// before the field is read.
        /// </summary>
        static object get_defaultShaderName_1(ref object o)
        {
            return ((DragonBones.UnityFactory)o).defaultShaderName;
        }
        /// <summary>
        /// v is cast to string before assignment, so a non-string value fails at the cast.
        /// </summary>
        static void set_defaultShaderName_1(ref object o, object v)
        {
            ((DragonBones.UnityFactory)o).defaultShaderName = (System.String)v;
        }
        /// <summary>
        /// A constructor call has no instance slot, only the parser argument at __esp - 1. The new
        /// factory is written into that slot, so one argument slot becomes one result slot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            DragonBones.DataParser parser = (DragonBones.DataParser)typeof(DragonBones.DataParser).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = new DragonBones.UnityFactory(parser);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }

    /// <summary>
    /// Bindings that let script code create DragonBones.UnitySlot objects and arrays without going
    /// through reflection.
    /// </summary>
    class DragonBones_UnitySlot_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate ctorRedirect;
        static ILRuntime.Runtime.Enviorment.CLRCreateDefaultInstanceDelegate defaultInstanceCreator;
        static ILRuntime.Runtime.Enviorment.CLRCreateArrayInstanceDelegate arrayInstanceCreator;
        public DragonBones_UnitySlot_Binding()
        {
        }
        
        /// <summary>
        /// Registers the default-instance creator, the array creator and the parameterless
        /// constructor redirection for UnitySlot.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(DragonBones.UnitySlot);
            // Gives the interpreter a direct way to build a UnitySlot when it needs one with no
            // constructor arguments.
            app.RegisterCLRCreateDefaultInstance(type, () => new DragonBones.UnitySlot());
            app.RegisterCLRCreateArrayInstance(type, s => new DragonBones.UnitySlot[s]);

            args = new System.Type[]{};
            // The empty args array selects the public parameterless constructor.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }

        /// <summary>
        /// Parameterless constructor stub: it reads no slots and pushes the new UnitySlot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // Minus(__esp, 0) is __esp itself, because nothing was passed. The result goes at the
            // current top, so the stack grows by one slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);


            var result_of_this_method = new DragonBones.UnitySlot();
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }



    /// <summary>
    /// Routes script calls to MiniJSON's static Deserialize and Serialize straight to the compiled
    /// methods.
    /// </summary>
    class MiniJSON_Json_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate deserializeRedirect;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate serializeRedirect;
        public MiniJSON_Json_Binding()
        {
        }
        
        /// <summary>
        /// Both members are static, so the stubs below read no instance slot.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(MiniJSON.Json);
            args = new System.Type[]{typeof(System.String)};
            // The string overload of Deserialize and the object overload of Serialize are the ones
            // selected by these parameter arrays.
            method = type.GetMethod("Deserialize", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Deserialize_0);
            args = new System.Type[]{typeof(System.Object)};
            method = type.GetMethod("Serialize", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Serialize_1);
        }

        /// <summary>
        /// Uses one slot, the json text at __esp - 1. The parsed result replaces it.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* Deserialize_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @json = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = MiniJSON.Json.Deserialize(@json);
            object obj_result_of_this_method = result_of_this_method;
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                // The trailing true is PushObject's boxing flag, used because Deserialize returns
                // object. A parsed value such as a number or bool is kept as an object rather than
                // stored as a raw stack primitive.
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance, true);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, true);
        }

        /// <summary>
        /// Uses one slot, the value at __esp - 1. It is coerced to System.Object and serialized,
        /// and the resulting string replaces the argument slot.
        /// </summary>
        static unsafe ILRuntime.Runtime.Stack.StackObject* Serialize_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // Because the target type is System.Object, CheckCLRTypes accepts any value here,
            // including script-side objects handed over as they are.
            System.Object @obj = (System.Object)typeof(System.Object).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = MiniJSON.Json.Serialize(@obj);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
