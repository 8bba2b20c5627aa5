// Stand-in for the AutoMapper 4 type map: records one registered map and replays it on the served AutoMapper package.
extern alias AM8;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper.Internal;

namespace AutoMapper
{
    public abstract class TypeMap
    {
        internal TypeMap(Type sourceType, Type destinationType)
        {
            SourceType = sourceType;
            DestinationType = destinationType;
        }

        public Type SourceType { get; }

        public Type DestinationType { get; }

        /// <summary>
        /// The constructor a destination without a public parameterless one is built through: the
        /// public one with the most parameters. Its parameters take the member maps of the same name.
        /// </summary>
        internal static ConstructorInfo MappingConstructor(Type destinationType)
        {
            return destinationType.IsClass && !destinationType.IsAbstract && destinationType.GetConstructor(Type.EmptyTypes) == null
                ? destinationType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                : null;
        }

        public PropertyMap FindOrCreatePropertyMapFor(PropertyAccessor destinationProperty)
        {
            // This stub returns a new PropertyMap on every call, holding only this map and the
            // member name and offering only Ignore. AutoMapper 4 instead returns the property map
            // the type map already has for that member.
            return new PropertyMap(this, destinationProperty.Name);
        }

        internal abstract void IgnoreMember(string name);

        internal abstract void Apply(AM8::AutoMapper.IMapperConfigurationExpression cfg);
    }

    public class PropertyMap
    {
        private readonly TypeMap typeMap;
        private readonly string name;

        internal PropertyMap(TypeMap typeMap, string name)
        {
            this.typeMap = typeMap;
            this.name = name;
        }

        public void Ignore()
        {
            typeMap.IgnoreMember(name);
        }
    }

    internal sealed class MappingExpression<TSource, TDestination> : TypeMap, IMappingExpression<TSource, TDestination>
    {
        private readonly AM8::AutoMapper.MemberList memberList;
        private readonly List<Action<AM8::AutoMapper.IMappingExpression<TSource, TDestination>>> typeActions = new List<Action<AM8::AutoMapper.IMappingExpression<TSource, TDestination>>>();

        // The last configuration given for a member replaces earlier ones.
        private readonly Dictionary<string, MemberConfigurationExpression<TSource, TDestination>> members = new Dictionary<string, MemberConfigurationExpression<TSource, TDestination>>();

        public MappingExpression(AM8::AutoMapper.MemberList memberList)
            : base(typeof(TSource), typeof(TDestination))
        {
            this.memberList = memberList;
        }

        public IMappingExpression<TSource, TDestination> ForMember(Expression<Func<TDestination, object>> destinationMember, Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            var body = destinationMember.Body is UnaryExpression unary ? unary.Operand : destinationMember.Body;
            if (!(body is MemberExpression member) || member.Expression != destinationMember.Parameters[0])
            {
                throw new ArgumentException("Custom configuration for members is only supported for top-level individual members on a type.", nameof(destinationMember));
            }

            return ForMember(member.Member.Name, memberOptions);
        }

        public void ForAllMembers(Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            var names = typeof(TDestination).GetProperties(flags).Where(p => p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0).Select(p => p.Name)
                .Concat(typeof(TDestination).GetFields(flags).Where(f => !f.IsInitOnly).Select(f => f.Name));
            foreach (var name in names.Distinct())
            {
                ForMember(name, memberOptions);
            }
        }

        /// <summary>
        /// Takes over the configuration of the base map; the base map is registered if it is not yet.
        /// </summary>
        public IMappingExpression<TSource, TDestination> IncludeBase<TSourceBase, TDestinationBase>()
        {
            Mapper.EnsureMap(typeof(TSourceBase), typeof(TDestinationBase));
            return AddTypeAction(e => e.IncludeBase<TSourceBase, TDestinationBase>());
        }

        public IMappingExpression<TSource, TDestination> ConstructUsing(Func<TSource, TDestination> ctor)
        {
            return AddTypeAction(e => e.ConstructUsing((source, context) => ctor(source)));
        }

        public IMappingExpression<TSource, TDestination> AfterMap(Action<TSource, TDestination> afterFunction)
        {
            return AddTypeAction(e => e.AfterMap(afterFunction));
        }

        /// <summary>
        /// Registers the map back from the destination to the source by member names; it checks
        /// that every member of this map's destination is mapped back.
        /// </summary>
        public IMappingExpression<TDestination, TSource> ReverseMap()
        {
            return Mapper.Register(new MappingExpression<TDestination, TSource>(AM8::AutoMapper.MemberList.Source));
        }

        /// <summary>
        /// Ignores every destination property that has no public setter.
        /// </summary>
        public IMappingExpression<TSource, TDestination> IgnoreAllPropertiesWithAnInaccessibleSetter()
        {
            foreach (var property in typeof(TDestination).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetSetMethod() == null && p.GetIndexParameters().Length == 0))
            {
                ForMember(property.Name, o => o.Ignore());
            }

            return this;
        }

        internal override void IgnoreMember(string name)
        {
            ForMember(name, o => o.Ignore());
        }

        internal override void Apply(AM8::AutoMapper.IMapperConfigurationExpression cfg)
        {
            var expression = cfg.CreateMap<TSource, TDestination>(memberList);
            foreach (var action in typeActions)
            {
                action(expression);
            }

            foreach (var member in members)
            {
                expression.ForMember(member.Key, member.Value.Apply);
            }

            foreach (var parameter in MappingConstructor(typeof(TDestination))?.GetParameters() ?? new ParameterInfo[0])
            {
                var member = members.FirstOrDefault(m => string.Equals(m.Key, parameter.Name, StringComparison.OrdinalIgnoreCase)).Value;
                if (member != null)
                {
                    expression.ForCtorParam(parameter.Name, member.ApplyToParameter);
                }
            }

            foreach (var property in typeof(TDestination).GetProperties())
            {
                if (!members.ContainsKey(property.Name) && property.IsDefined(typeof(IgnoreMapAttribute), true))
                {
                    expression.ForMember(property.Name, o => o.Ignore());
                }
            }
        }

        private MappingExpression<TSource, TDestination> ForMember(string name, Action<IMemberConfigurationExpression<TSource>> memberOptions)
        {
            var options = new MemberConfigurationExpression<TSource, TDestination>();
            memberOptions(options);
            lock (Mapper.Sync)
            {
                members[name] = options;
                Mapper.Changed();
            }

            return this;
        }

        private MappingExpression<TSource, TDestination> AddTypeAction(Action<AM8::AutoMapper.IMappingExpression<TSource, TDestination>> action)
        {
            lock (Mapper.Sync)
            {
                typeActions.Add(action);
                Mapper.Changed();
            }

            return this;
        }
    }

    internal sealed class MemberConfigurationExpression<TSource, TDestination> : IMemberConfigurationExpression<TSource>
    {
        private readonly List<Action<AM8::AutoMapper.IMemberConfigurationExpression<TSource, TDestination, object>>> actions = new List<Action<AM8::AutoMapper.IMemberConfigurationExpression<TSource, TDestination, object>>>();

        // What a constructor parameter of the member's name is given; the last setting wins.
        private Action<AM8::AutoMapper.ICtorParamConfigurationExpression<TSource>> parameterAction;

        public void MapFrom<TMember>(Expression<Func<TSource, TMember>> sourceMember)
        {
            actions.Add(o => o.MapFrom(sourceMember));
            parameterAction = o => o.MapFrom(sourceMember);
        }

        public void Ignore()
        {
            actions.Add(o => o.Ignore());
            parameterAction = o => o.MapFrom<object>((source, context) => null);
        }

        public void UseValue<TValue>(TValue value)
        {
            actions.Add(o => o.MapFrom((source, destination) => value));
            parameterAction = o => o.MapFrom((source, context) => value);
        }

        public void ResolveUsing(Func<TSource, object> resolver)
        {
            actions.Add(o => o.MapFrom((source, destination) => resolver(source)));
            parameterAction = o => o.MapFrom((source, context) => resolver(source));
        }

        internal void ApplyToParameter(AM8::AutoMapper.ICtorParamConfigurationExpression<TSource> options)
        {
            parameterAction?.Invoke(options);
        }

        internal void Apply(AM8::AutoMapper.IMemberConfigurationExpression<TSource, TDestination, object> options)
        {
            foreach (var action in actions)
            {
                action(options);
            }
        }
    }
}
