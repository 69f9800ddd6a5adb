/*
 * Builds the model subclass that matches a skill action proto's type, handing it the matching
 * sub-proto along with the level and phase model.
 */
using System;

public class SkillActionModelFactory
{
    public SkillActionModelFactory() {

    }

    public static SkillActionModel Create(int level, Proto.SkillAction proto, SkillPhaseModel phaseModel)
    {
        switch (proto.type) {
            case Proto.SkillAction.Type.Instant:
                return new SkillActionInstantModel(level, proto, proto.instantAction, phaseModel);
            case Proto.SkillAction.Type.Repeated:
                return new SkillActionRepeatedModel(level, proto, proto.repeatedAction, phaseModel);
            case Proto.SkillAction.Type.Status:
                return new SkillActionStatusModel(level, proto, proto.statusAction, phaseModel);
            case Proto.SkillAction.Type.QTE:
                // The QTE model takes no level.
                return new SkillActionQTEModel(proto, proto.qteAction, phaseModel);
            default:
                // Any type without a case throws, naming the type in the message.
                throw new Exception("Invalid skill action type - " + proto.type);
        }
	}
}
